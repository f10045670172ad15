/*
 * Favourites store this filter as JsonConvert JSON, and DeserializeFilter reads it back into this
 * class, so renaming a property leaves that criterion empty in older saved filters.
 */
namespace Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

public class KpiCarLossFilter : IKpiCarLossFilter
{
    public string? Motorisation { get; set; }
    public string? Categorie { get; set; }
    public string? Loueur { get; set; }
    public string? ServiceChauffeur { get; set; }
    public string? Agence { get; set; }
    public DateTime? MoisDebut { get; set; }
    public DateTime? MoisFin { get; set; }
    public IEnumerable<long>? VehiculeIds { get; set; }
    public IEnumerable<long>? ChauffeurIds { get; set; }
}
