using Dravotra.Utilisateurs.Models.Entities;

namespace Dravotra.Reports.Commons.Models;

/// <summary>
/// Rights of the connected user.
/// </summary>
public class UserRight
{
    public List<EDroit> Droits { get; set; } = new();

    public bool HaveRight(EDroit droit) => Droits.Contains(droit);
}
