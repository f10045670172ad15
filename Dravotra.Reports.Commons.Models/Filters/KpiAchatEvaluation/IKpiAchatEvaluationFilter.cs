/*
 * Criteria of the supplier-evaluation indicators; DeserializeFilter expects exactly one class in
 * this assembly to implement this interface, here KpiAchatEvaluationFilter.
 */
namespace Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;

public interface IKpiAchatEvaluationFilter : IKpiFilter
{
    IEnumerable<string>? TypesFournisseurs { get; set; }
    IEnumerable<string>? Fournisseurs { get; set; }
    IEnumerable<string>? Evaluateurs { get; set; }
    IEnumerable<string>? NotesCritique { get; set; }
    double? Note { get; set; }
    string? Agence { get; set; }
    DateTime? MoisDebut { get; set; }
    DateTime? MoisFin { get; set; }
}
