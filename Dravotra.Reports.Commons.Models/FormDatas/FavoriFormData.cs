using Dravotra.Utilisateurs.Models.Entities;

namespace Dravotra.Reports.Commons.Models.FormDatas;

/// <summary>
/// A favourite to save: the element's type, its title and its serialised filter.
/// </summary>
public class FavoriFormData
{
    public string? TypeFullName { get; set; }
    public string? Name { get; set; }
    public string SerializedFilter { get; set; } = "";
    public EDravotraTool Outil { get; set; }
}
