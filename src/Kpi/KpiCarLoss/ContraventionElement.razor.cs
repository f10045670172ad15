/*
 * Shows a traffic-offence KPI as a small bar chart with a detail panel beneath it.
 * OnInitializedAsync subscribes Update to the filter's change event when the filter is an
 * IOnChangeProxy, applies ShowDetails to the options once and runs a first load; Dispose removes
 * that handler. Update clears KpiData so a spinner shows, fetches from the injected service with
 * Filter and ShowLegend, and keeps the answer only if no newer reload started. Chart point clicks
 * go to the detail panel's OnSelectedData, and the panel receives the detail items.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.WebServices;
using ApexCharts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using com.evrivo.lib.proxy;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss
{
    public class ContraventionElement : ComponentBase, IKpiCarLossElement<ContraventionData>, IDisposable
    {
        [Parameter]
        public bool ShowLegend { get; set; }

        [Parameter]
        public string Title { get; set; }
        [Inject]
        private KpiDataWebService<ContraventionData, IKpiCarLossFilter> _kpiDataWebService { get; set; }
        [Parameter]
        public IKpiCarLossFilter Filter { get; set; }

        /// <summary>
        /// Per-instance options for a compact category-axis chart: sparkline mode, hidden labels
        /// and legend, no toolbar or zoom.
        /// </summary>
        private ApexChartOptions<ContraventionDataItem> options = new()
        {

            Chart = new Chart()
            {
                Toolbar = new Toolbar() { Show = false },
                Zoom = new() { Enabled = false },
                Width = "100%",
                Height = "100%",
                Sparkline = new ChartSparkline() { Enabled = true },
            },
            Tooltip = new Tooltip()
            {
                Style = new TooltipStyle()
                {
                    FontSize = "0.7rem"
                }
            },
            Legend = new Legend() { Show = false },
            Xaxis = new XAxis()
            {
                Type = XAxisType.Category,
                Labels = new XAxisLabels() { Show = false }
            },
            Yaxis = new List<YAxis>
            {
                new() {
                    // The sums drawn on this single axis are shown with no decimals.
                    DecimalsInFloat = 0,
                    Labels = new YAxisLabels() { Show = false },
                }
            },
            Grid = new Grid() { Padding = new Padding() { Left = -5, Right = -9 } }
        };

        /// <summary>
        /// Null before the first load and during every reload, which switches the graph area to the
        /// spinner.
        /// </summary>
        public ContraventionData KpiData { get; internal set; }
        private ContraventionElementDetail _details;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kpiContainer");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kpi-title");
            builder.AddContent(4, Title ?? "Contravention");
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "kpiGraph");
            // The first render takes this branch, since KpiData starts null, and captures _details
            // below; only a later render reaches the chart, whose click handler reads _details.
            if (KpiData == null)
            {
                builder.OpenComponent<SpinnerBlock>(8);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ApexChart<ContraventionDataItem>>(9);
                builder.AddComponentParameter(10, "OnDataPointSelection", EventCallback.Factory.Create<SelectedData<ContraventionDataItem>>(this, _details.OnSelectedData));
                builder.AddComponentParameter(11, "Options", options);
                // AddSeries uses six sequence numbers from its base, so bases 13 and 20 stay apart
                // and the detail panel starts at 27.
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(seriesBuilder =>
                {
                    AddSeries(seriesBuilder, 13, "Points perdus", d => (decimal)d.NbPoint);
                    AddSeries(seriesBuilder, 20, "Nombre d'infractions", d => (decimal)d.NbContravention);
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenComponent<ContraventionElementDetail>(27);
            builder.AddComponentParameter(28, "Data", KpiData?.DetailsItems);
            builder.AddComponentParameter(29, "Visible", ShowLegend);
            builder.AddComponentReferenceCapture(30, value => _details = (ContraventionElementDetail)value);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Adds one bar series over KpiData.Items, so it must only run once KpiData is set.
        /// </summary>
        private void AddSeries(RenderTreeBuilder builder, int sequence, string name, Func<ContraventionDataItem, decimal> value)
        {
            builder.OpenComponent<ApexPointSeries<ContraventionDataItem>>(sequence);
            builder.AddComponentParameter(sequence + 1, "Items", KpiData.Items);
            builder.AddComponentParameter(sequence + 2, "Name", name);
            builder.AddComponentParameter(sequence + 3, "SeriesType", SeriesType.Bar);
            // Items are grouped by category, and YAggregate sums within each group. For
            // example, two items with 2 and 4 points in one category show a bar of 6.
            builder.AddComponentParameter(sequence + 4, "XValue", new Func<ContraventionDataItem, object>(e => e.CategorieContravention));
            builder.AddComponentParameter(sequence + 5, "YAggregate", new Func<IEnumerable<ContraventionDataItem>, decimal?>(e => e.Sum(value)));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            if (Filter is IOnChangeProxy proxy)
            {
                // Keeping the delegate in _onchange lets Dispose remove the same instance; the
                // Task returned by Update is discarded.
                proxy.AddOnchangeEvent(_onchange = () => Update());
            }

            // Called once, so a later ShowLegend change does not reach the options.
            options.ShowDetails(ShowLegend);

            await Update();
        }

        /// <summary>
        /// Null when the filter is not an IOnChangeProxy.
        /// </summary>
        private Action _onchange;

        public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        public virtual async Task Update()
        {
            // Example: reload 1 still awaits the service when reload 2 starts; on return 1 differs
            // from 2, so reload 1's data is dropped.
            int reload = ++_reloads;
            KpiData = null;
            StateHasChanged();
            // Lets the spinner render before the fetch begins.
            await Task.Delay(1);
            var kpiData = await _kpiDataWebService.GetKpiData(Filter, ShowLegend);
            if (reload != _reloads) return;
            KpiData = kpiData;
            StateHasChanged();
            await Task.Delay(1);
        }

    }

}
