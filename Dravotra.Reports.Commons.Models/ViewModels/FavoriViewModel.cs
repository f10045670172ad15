/*
 * A saved favourite as the server returns it; Id is the string RemoveFavori takes to delete it.
 */
using Dravotra.Utilisateurs.Models.Entities;

namespace Dravotra.Reports.Commons.Models.ViewModels;

public class FavoriViewModel
{
    public string Id { get; set; } = "";
    public string? Name { get; set; }
    public EDravotraTool DravotraTool { get; set; }
    public string SerializedFilter { get; set; } = "";
    public string? KpiElementFullName { get; set; }
}
