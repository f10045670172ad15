/*
 * Fetches one KPI dataset from a web service with the current Filter and ShowLegend, and exposes
 * it as KpiData. During initialization it subscribes to the filter's change event when the filter
 * supports one, so that each change starts a refresh. Dispose removes that subscription.
 */
using ApexCharts;
using Microsoft.AspNetCore.Components;
using com.evrivo.lib.proxy;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.WebServices;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss
{
    public partial class VetusteDuParcElement : ComponentBase, IKpiCarLossElement<VetusteDuParcData>, IDisposable
    {
        [Inject]
        private KpiDataWebService<VetusteDuParcData, IKpiCarLossFilter> kpiDataWebService { get; set; }

        private ApexChartOptions<VetusteDuParcDataItem> options = new()
        {
            Legend = new()
            {
                Show = false
            },
            Chart = new()
            {
                Width = "100%",
                Height = "100%",
                Sparkline = new()
                {
                    Enabled = true
                }
            }
        };

        [Parameter]
        public bool ShowLegend { get; set; }

        [Parameter]
        public string? Title { get; set; }

        [Parameter]
        public IKpiCarLossFilter Filter { get; set; }

        public VetusteDuParcData KpiData { get; internal set; }

        private VetusteDuParcElementDetail _details;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (Filter is IOnChangeProxy proxy)
            {
                // The lambda is kept in _onchange so that Dispose can remove this same delegate
                // instance.
                proxy.AddOnchangeEvent(_onchange = () =>
                {
                    // Not awaited: a filter change starts a refresh without waiting, and
                    // overlapping refreshes keep the result of the latest one.
                    Update();
                });
            }
            // The shared options start with the legend hidden and sparkline mode on, and are then
            // adjusted by ShowDetails according to ShowLegend.
            options.ShowDetails(ShowLegend);

            await Update();
        }

        private Action _onchange;

        public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        public virtual async Task Update()
        {
            int reload = ++_reloads;
            // Clearing the data and yielding briefly lets the component render its empty state
            // before the fetch.
            KpiData = null;
            StateHasChanged();
            await Task.Delay(1);
            var kpiData = await kpiDataWebService.GetKpiData(Filter, ShowLegend);
            // For example, if reload 2 starts while reload 1 awaits the service, reload 1 then
            // sees _reloads equal to 2 and drops its result.
            if (reload != _reloads) return;
            KpiData = kpiData;
            StateHasChanged();
            await Task.Delay(1);
        }
    }
}
