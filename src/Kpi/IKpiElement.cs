/*
 * Contract for a KPI element: a settable filter, data typed to that filter, a title, and an
 * asynchronous Update.
 */
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.KpiDatas;
using System.Threading.Tasks;

namespace Dravotra.Reports.Lib.Kpi
{
    public interface IKpiElement<T, F> where F : IKpiFilter
        where T : IKpiData<F>
    {
        public F Filter { get; set; }
        public T KpiData { get; }
        string Title { get; set; }

        public Task Update();
    }
}
