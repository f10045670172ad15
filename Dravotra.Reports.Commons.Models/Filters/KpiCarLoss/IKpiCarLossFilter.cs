/*
 * Criteria of the car-loss indicators; DeserializeFilter requires exactly one class in this
 * assembly to implement this interface, KpiCarLossFilter here.
 */
namespace Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

public interface IKpiCarLossFilter : IKpiFilter
{
    string? Motorisation { get; set; }
    string? Categorie { get; set; }
    string? Loueur { get; set; }
    string? ServiceChauffeur { get; set; }
    string? Agence { get; set; }
    DateTime? MoisDebut { get; set; }
    DateTime? MoisFin { get; set; }
    IEnumerable<long>? VehiculeIds { get; set; }
    IEnumerable<long>? ChauffeurIds { get; set; }
}
