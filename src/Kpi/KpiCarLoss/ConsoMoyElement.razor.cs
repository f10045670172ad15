/*
 * Shows an average-consumption KPI as a small line chart with a detail panel beneath it.
 * OnInitializedAsync subscribes Update to the filter's change event when the filter is an
 * IOnChangeProxy, adjusts the chart options once, then runs a first load; Dispose removes that
 * same handler. Update clears KpiData so a spinner shows, fetches with Filter and ShowLegend, and
 * keeps the answer only if no newer reload started. Chart point clicks go to the detail panel's
 * OnSelectedData, and the panel receives the detail items.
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
    public class ConsoMoyElement : ComponentBase, IDisposable
    {
        [Parameter]
        public bool ShowLegend { get; set; }

        [Parameter]
        public string Title { get; set; }
        [Inject]
        private KpiDataWebService<ConsoMoyData, IKpiCarLossFilter> kpiDataWebService { get; set; }

        public KpiDataWebService<ConsoMoyData, IKpiCarLossFilter> KpiDataWebService => kpiDataWebService;

        [Parameter]
        public IKpiCarLossFilter Filter { get; set; }
        /// <summary>
        /// Built per component instance, so the axis changes made in OnInitializedAsync touch only
        /// this chart. Sparkline mode with hidden labels and legend gives a compact chart, and the
        /// tooltip prints the x date as month and two-digit year.
        /// </summary>
        private ApexChartOptions<ConsoMoyDataItem> options = new()
        {
            Stroke = new Stroke
            {
                Curve = Curve.Smooth,
                Width = 1.5
            },
            Chart = new Chart()
            {
                Toolbar = new Toolbar() { Show = false },
                Selection = new Selection()
                {
                    Enabled = false,
                    Fill = new SelectionFill
                    {
                        Opacity = 0
                    }
                },
                Zoom = new() { Enabled = false },
                DefaultLocale = "fr",
                Locales = new List<ChartLocale>() { Constantes.ApexCharpConstante.ChartLocale },
                Width = "100%",
                Height = "100%",
                Sparkline = new ChartSparkline() { Enabled = true },
            },
            Tooltip = new Tooltip()
            {
                Style = new TooltipStyle()
                {
                    FontSize = "0.7rem"
                },
                X = new TooltipX
                {
                    Format = "MMM yy"
                }
            },
            Legend = new Legend() { Show = false },
            Xaxis = new XAxis()
            {
                Type = XAxisType.Datetime,
                Labels = new XAxisLabels() { Show = false }
            },
            Yaxis = new List<YAxis>
            {
                new() {
                    // Three axes are declared here; OnInitializedAsync hides all but the first.
                    Title = new AxisTitle()
                    {
                        Text = "Consommation moyenne (L/100Km)",
                        Rotate = 270
                    },
                    DecimalsInFloat = 2,
                    Labels = new YAxisLabels() { Show = false },
                    SeriesName = "Référence constructeur"
                },
                new() {
                    Title = new AxisTitle()
                    {
                        Text = "Consommation moyenne (L/100Km)",
                        Rotate = 270
                    },
                    DecimalsInFloat = 2,
                    Labels = new YAxisLabels() { Show = false },
                    SeriesName = "Référence constructeur"
                },
                new() {
                    Title = new AxisTitle()
                    {
                        Text = "Consommation moyenne (L/100Km)",
                        Rotate = 270
                    },
                    DecimalsInFloat = 2,
                    Labels = new YAxisLabels() { Show = false },
                    SeriesName = "Référence constructeur"
                },
            },
            Grid = new Grid() { Padding = new Padding() { Left = -5, Right = -10 } }
        };

        /// <summary>
        /// Null before the first load and during every reload, which switches the graph area to the
        /// spinner.
        /// </summary>
        public ConsoMoyData KpiData { get; internal set; }
        private ConsoMoyElementDetail _details;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kpiContainer");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kpi-title");
            builder.AddContent(4, Title ?? "Conso moyenne");
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "kpiGraph");
            // KpiData starts null, so the first render takes this branch and captures _details
            // below; only a later render reaches the chart, whose click handler reads _details.
            if (KpiData == null)
            {
                builder.OpenComponent<SpinnerBlock>(8);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ApexChart<ConsoMoyDataItem>>(9);
                builder.AddComponentParameter(10, "OnDataPointSelection", EventCallback.Factory.Create<SelectedData<ConsoMoyDataItem>>(this, _details.OnSelectedData));
                builder.AddComponentParameter(11, "Options", options);
                // AddSeries uses six sequence numbers from its base, so the bases 13, 20 and 27
                // stay apart, and the detail panel starts at 34, after the last series' 27 to 32.
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(seriesBuilder =>
                {
                    AddSeries(seriesBuilder, 13, "Référence constructeur", d => (decimal)d.MoyenneRefConst);
                    AddSeries(seriesBuilder, 20, "Consommation moyenne", d => (decimal)d.ConsoMoyTotal);
                    AddSeries(seriesBuilder, 27, "Consommation moyenne année précédente", d => (decimal)d.ConsoMoyAnneePrece);
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenComponent<ConsoMoyElementDetail>(34);
            builder.AddComponentParameter(35, "Data", KpiData?.DetailsItems);
            builder.AddComponentParameter(36, "Visible", ShowLegend);
            builder.AddComponentReferenceCapture(37, value => _details = (ConsoMoyElementDetail)value);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Adds one line series over KpiData.Items, so it must only run once KpiData is set. Items
        /// are grouped by x value, a DateTime built from Date as a tick count, and YAggregate
        /// averages the chosen field per group: two items on one date with 6.0 and 7.0 give a point
        /// at 6.5.
        /// </summary>
        private void AddSeries(RenderTreeBuilder builder, int sequence, string name, Func<ConsoMoyDataItem, decimal> value)
        {
            builder.OpenComponent<ApexPointSeries<ConsoMoyDataItem>>(sequence);
            builder.AddComponentParameter(sequence + 1, "Items", KpiData.Items);
            builder.AddComponentParameter(sequence + 2, "Name", name);
            builder.AddComponentParameter(sequence + 3, "SeriesType", SeriesType.Line);
            builder.AddComponentParameter(sequence + 4, "XValue", new Func<ConsoMoyDataItem, object>(e => new DateTime(e.Date)));
            builder.AddComponentParameter(sequence + 5, "YAggregate", new Func<IEnumerable<ConsoMoyDataItem>, decimal?>(e => e.Average(value)));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // A filter that is not an IOnChangeProxy is not watched; only an explicit Update call
            // reloads it.
            if (Filter is IOnChangeProxy proxy)
            {
                // The delegate is kept in _onchange so Dispose can remove that exact instance; the
                // Task returned by Update is discarded.
                proxy.AddOnchangeEvent(_onchange = () => Update());
            }

            // Runs only once, so the ShowLegend value present at initialization is the one applied
            // to the options.
            options.ShowDetails(ShowLegend);
            // Starts at index 1, so with three axes the second and third are hidden and only the
            // first stays visible.
            for (int i = 1; i < options.Yaxis.Count; i++)
            {
                options.Yaxis[i].Show = false;
            }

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
            // Example: reload 1 still awaits the service when a filter change starts reload 2;
            // when reload 1 returns, 1 differs from 2, so its data is dropped and reload 2's
            // answer is shown.
            int reload = ++_reloads;
            KpiData = null;
            // Together with the short delay, lets the spinner render before the fetch begins.
            StateHasChanged();
            await Task.Delay(1);
            var kpiData = await KpiDataWebService.GetKpiData(Filter, ShowLegend);
            if (reload != _reloads) return;
            KpiData = kpiData;
            StateHasChanged();
            await Task.Delay(1);
        }
    }
}
