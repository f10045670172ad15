/*
 * Table indicator of evaluations: unlike the chart data it has no detail list, only rows read from
 * the server's JSON by property name.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;

namespace Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;

public class TableauEvaluationData : IKpiData<IKpiAchatEvaluationFilter>
{
    public List<TableauEvaluationDataItem> Items { get; set; } = new();
}

public class TableauEvaluationDataItem
{
    public string? Numero { get; set; }
    public string? Founisseur { get; set; }
    public string? Type { get; set; }
    public string? Evaluateur { get; set; }
    /// <summary>
    /// Date is not nullable, so a row without it in the JSON reads as DateTime.MinValue.
    /// </summary>
    public DateTime Date { get; set; }
    public double Note { get; set; }
    /// <summary>Id of the acceptance report, put into FrontClientConfig.VisualisationPvUrl.</summary>
    public string IdPvRecette { get; set; } = "";
}
