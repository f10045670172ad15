using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

/// <summary>
/// A car-loss indicator panel.
/// </summary>
public interface IKpiCarLossElement<T> : IKpiElement<T, IKpiCarLossFilter> where T : IKpiData<IKpiCarLossFilter>
{
}
