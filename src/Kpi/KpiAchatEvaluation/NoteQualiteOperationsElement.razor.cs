/*
 * A Blazor component that loads a KPI dataset for the given filter and draws it as a radial bar
 * chart, with the average note below it and, in detailed mode, a paged table of the same items.
 * OnInitializedAsync subscribes to the filter's change event when the filter offers one, sets the
 * chart to detailed or compact mode from ShowLegend, and runs Update. Update clears KpiData so
 * that the render shows a spinner, then fetches the data and stores it with the chart colours.
 * Dispose removes the change handler.
 */
using ApexCharts;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Composants.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using System.Linq;

namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation
{
    public class NoteQualiteOperationsElement:ComponentBase, IKpiAchatEvaluationElement<NoteQualiteOperationsData>, IDisposable
    {
        /// <summary>
        /// Starts compact, with the legend hidden and sparkline on; OnInitializedAsync switches it
        /// through ShowDetails(ShowLegend). The same instance is reused on every render and
        /// receives the colours set in Update.
        /// </summary>
        private ApexChartOptions<Commons.Models.KpiDatas.PieDataItem> options = new ApexChartOptions<Commons.Models.KpiDatas.PieDataItem>()
        {
            Legend = new Legend()
            {
                Show = false,
            },
            Chart = new()
            {
                Width = "100%",
                Height = "100%",
                Sparkline = new ChartSparkline()
                {
                    Enabled = true,
                },
            }
        };

        [Inject]
        private KpiDataWebService<NoteQualiteOperationsData, IKpiAchatEvaluationFilter> kpiDataWebService { get; set; }

        [Parameter] public bool ShowLegend { get; set; }
        [Parameter] public string Title { get; set; }

        [Parameter]
        public IKpiAchatEvaluationFilter Filter { get; set; }

        /// <summary>
        /// Null until a load finishes and again at the start of each reload; the render tree treats
        /// null as the loading state.
        /// </summary>
        public NoteQualiteOperationsData KpiData { get; internal set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so that Blazor's diffing can match
            // frames between renders. The spinner (8) and the chart (9) use different numbers, so
            // switching between them replaces that part of the tree.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kpiContainer");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "kpi-title");
            // Falls back to a fixed French heading when no Title is passed.
            builder.AddContent(4, Title ?? "Conformité et qualité des équipements");
            builder.CloseElement();

            builder.AddMarkupContent(5, "\n    ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "kpiGraph");
            if (KpiData == null)
            {
                builder.OpenComponent<SpinnerBlock>(8);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ApexChart<Commons.Models.KpiDatas.PieDataItem>>(9);
                builder.AddComponentParameter(10, "Options", options);
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(chart =>
                {
                    chart.OpenComponent<ApexPointSeries<Commons.Models.KpiDatas.PieDataItem>>(12);
                    // Update builds options.Colors from the items returned by this same method,
                    // one colour per item.
                    chart.AddComponentParameter(13, "Items", KpiData.GetPieDataItems());
                    chart.AddComponentParameter(14, "Name", "Conformité et qualité des équipements");
                    chart.AddComponentParameter(15, "SeriesType", ApexCharts.SeriesType.RadialBar);
                    chart.AddComponentParameter(16, "XValue", new Func<Commons.Models.KpiDatas.PieDataItem, object>(e => e.Name));
                    // Sums Value over the items it is given and casts the sum to decimal; a single
                    // item yields its own Value.
                    chart.AddComponentParameter(17, "YAggregate", new Func<IEnumerable<Commons.Models.KpiDatas.PieDataItem>, decimal?>(e => (decimal)e.Sum(d => d.Value)));
                    chart.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(18, "\n    ");
            builder.OpenComponent<NoteMoyenne>(19);
            // KpiData is null while loading, so NoteMoyenne receives no data then.
            builder.AddComponentParameter(20, "KpiData", KpiData);
            builder.CloseComponent();

            // The table is built only in detailed mode; while loading it receives null Data,
            // IsLoading true and Count 0.
            if (ShowLegend)
            {
                builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<Commons.Models.KpiDatas.PieDataItem>>(21);
                builder.AddComponentParameter(22, "Data", KpiData?.GetPieDataItems());
                builder.AddComponentParameter(23, "AllowFiltering", false);
                builder.AddComponentParameter(24, "class", "main-table");
                builder.AddComponentParameter(25, "Style", "height: 100%;");
                builder.AddComponentParameter(26, "AllowSorting", true);
                builder.AddComponentParameter(27, "FilterMode", Radzen.FilterMode.Simple);
                builder.AddComponentParameter(28, "AllowPaging", true);
                builder.AddComponentParameter(29, "IsLoading", KpiData == null);
                builder.AddComponentParameter(30, "Count", KpiData?.GetPieDataItems().Count() ?? 0);
                builder.AddComponentParameter(31, "PageSizeOptions", new int[] { 5, 10, 20, 30, 40, 50 });
                builder.AddComponentParameter(32, "PagerHorizontalAlign", Radzen.HorizontalAlign.Left);
                builder.AddComponentParameter(33, "ShowPagingSummary", true);
                builder.AddComponentParameter(34, "PageSizeText", "Données par page");
                builder.AddComponentParameter(35, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
                builder.AddComponentParameter(36, "EmptyText", "Aucune donnée");
                builder.AddAttribute(37, "Columns", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Commons.Models.KpiDatas.PieDataItem>>(38);
                    columns.AddComponentParameter(39, "Property", "Name");
                    columns.AddComponentParameter(40, "Title", "Description");
                    columns.CloseComponent();
                    columns.AddMarkupContent(41, "\n                ");
                    columns.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Commons.Models.KpiDatas.PieDataItem>>(42);
                    columns.AddComponentParameter(43, "Property", "Value");
                    columns.AddComponentParameter(44, "Title", "Nombre");
                    columns.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Subscribes before the first load so that each later change to the filter runs Update
        /// again.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (Filter is com.evrivo.lib.proxy.IOnChangeProxy onChangeProxy)
            {
                // The handler is kept in _onchange so that Dispose can pass the same delegate to
                // RemoveOnchangeEvent.
                onChangeProxy.AddOnchangeEvent(_onchange = () =>
                {
                    Update();
                });
            }
            // Applied before Update, so the chart, which appears only once KpiData is set, is
            // first built in the chosen mode.
            options.ShowDetails(ShowLegend);

            await Update();
        }

        private Action _onchange;

        /// <summary>
        /// When the filter has no change event, nothing was registered and the cast yields null, so
        /// no call is made.
        /// </summary>
        public void Dispose() => (Filter as com.evrivo.lib.proxy.IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        /// <summary>
        /// Shows the spinner, fetches the data, then publishes it unless a newer Update began in
        /// the meantime.
        /// </summary>
        public virtual async Task Update()
        {
            // Example: a filter change starts call 2 while call 1 is still waiting; call 1 then
            // sees reload 1 against _reloads 2 and drops its result, so an older answer never
            // replaces a newer one.
            int reload = ++_reloads;
            this.KpiData = null;
            // Rendering and then yielding briefly lets the spinner appear before the web call
            // runs.
            StateHasChanged();
            await Task.Delay(1);

            var kpiData = await kpiDataWebService.GetKpiData(Filter, ShowLegend);
            if (reload != _reloads) return;
            this.KpiData = kpiData;
            // Colours follow the order of the pie items, so each item keeps its own colour on the
            // next render.
            options.Colors = KpiData.GetPieDataItems().Select(d=>d.Color).ToList();

            StateHasChanged();
            await Task.Delay(1);
        }
    }
}
