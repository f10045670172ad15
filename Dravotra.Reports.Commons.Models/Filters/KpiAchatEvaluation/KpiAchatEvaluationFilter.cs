/*
 * The class IKpiData.DeserializeFilter builds for IKpiAchatEvaluationFilter. A second class
 * implementing that interface in this assembly would make the Single call there throw.
 */
namespace Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;

public class KpiAchatEvaluationFilter : IKpiAchatEvaluationFilter
{
    public IEnumerable<string>? TypesFournisseurs { get; set; }
    public IEnumerable<string>? Fournisseurs { get; set; }
    public IEnumerable<string>? Evaluateurs { get; set; }
    public IEnumerable<string>? NotesCritique { get; set; }
    public double? Note { get; set; }
    public string? Agence { get; set; }
    public DateTime? MoisDebut { get; set; }
    public DateTime? MoisFin { get; set; }
}
