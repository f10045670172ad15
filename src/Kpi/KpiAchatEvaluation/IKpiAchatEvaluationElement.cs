using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.KpiDatas;

namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;

/// <summary>
/// A supplier evaluation indicator panel.
/// </summary>
public interface IKpiAchatEvaluationElement<T> : IKpiElement<T, IKpiAchatEvaluationFilter> where T : IKpiData<IKpiAchatEvaluationFilter>
{
}
