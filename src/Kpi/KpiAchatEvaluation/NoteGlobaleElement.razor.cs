/*
 * Shows one KPI as a radial-bar chart, then an average-score block, then, if ShowLegend is set, a
 * paged table of the same items. On init the component subscribes to the filter's change event
 * when the filter is an IOnChangeProxy, then calls Update. Update clears KpiData, fetches fresh
 * data from the injected web service and rerenders. BuildRenderTree reads KpiData, where null
 * means a spinner in place of the chart and a loading state in the table. The options object is
 * shared between Update, which rewrites its colours on each accepted answer, and rendering.
 */
using ApexCharts;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using com.evrivo.lib.proxy;

using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Composants.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;


namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;

public class NoteGlobaleElement : ComponentBase, IKpiAchatEvaluationElement<NoteGlobaleData>, IDisposable
{
    /// <summary>
    /// Sent with each fetch as the second argument of GetKpiData, and when true adds the data grid
    /// below the chart.
    /// </summary>
    [Parameter]
    public bool ShowLegend { get; set; }

    /// <summary>
    /// When null the heading falls back to the default title, while the chart series keeps the
    /// default title as its name either way.
    /// </summary>
    [Parameter]
    public string? Title { get; set; }

    /// <summary>
    /// Read on every Update, so each reload uses the filter's current state.
    /// </summary>
    [Parameter]
    public IKpiAchatEvaluationFilter Filter { get; set; }
    
    /// <summary>
    /// Null before the first answer and again during every reload, which is what switches the view
    /// to its loading state.
    /// </summary>
    public NoteGlobaleData KpiData { get; internal set; }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (Filter is IOnChangeProxy proxy)
        {
            // The delegate is kept in _onchange so that Dispose can remove this same instance
            // later.
            proxy.AddOnchangeEvent(_onchange = () => Update());
        }

        // Applied only here, so changing ShowLegend after initialization leaves the chart options
        // as they were.
        options.ShowDetails(ShowLegend);
        await Update();
    }

    private Action _onchange;

    /// <summary>
    /// When the filter is not a proxy nothing was registered, and the null-conditional call does
    /// nothing.
    /// </summary>
    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

    [Inject]
    private KpiDataWebService<NoteGlobaleData, IKpiAchatEvaluationFilter> kpiDataWebService { get; set; }
    
    /// <summary>
    /// Legend hidden and sparkline enabled, sized to fill the kpiGraph container.
    /// </summary>
    private ApexChartOptions<PieDataItem> options = new ApexChartOptions<PieDataItem>
    {
        Legend = new Legend
        {
            Show = false
        },
        
        Chart = new Chart
        {
            Width = "100%",
            Height = "100%",

            Sparkline = new ChartSparkline()
            {
                Enabled= true
            }
        }
    };

    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public virtual async Task Update()
    {
        // Each call takes the next number. For example, calls 1 and 2 start and call 1's answer
        // arrives after call 2 began, so reload is 1, _reloads is 2, and that answer is dropped.
        int reload = ++_reloads;
        // Clearing and rendering first shows the spinner and the grid's loading state while the
        // request runs.
        KpiData = null;
        StateHasChanged();
        // Yields so the render just requested can run before the request starts.
        await Task.Delay(1);

        var kpiData = await kpiDataWebService.GetKpiData(Filter, ShowLegend);
        if (reload != _reloads) return;
        KpiData = kpiData;
        // One colour per pie item, in item order, so each bar takes the colour its own item
        // carries.
        options.Colors = KpiData.GetPieDataItems().Select(d => d.Color).ToList(); 
        StateHasChanged();
        await Task.Delay(1);
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        const string defaultTitle = "Résultats globaux";

        // Sequence numbers are constant literals because Blazor's diff matches frames by them
        // across renders, so each must stay unique and unchanged.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kpiContainer");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "kpi-title");
        builder.AddContent(4, Title ?? defaultTitle);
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
            builder.OpenComponent<ApexChart<PieDataItem>>(9);
            builder.AddComponentParameter(10, "Options", options);
            // The series is passed as the chart's child content and is built only when KpiData is
            // set.
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(seriesBuilder =>
            {
                seriesBuilder.OpenComponent<ApexPointSeries<PieDataItem>>(12);
                seriesBuilder.AddComponentParameter(13, "Items", KpiData.GetPieDataItems());
                seriesBuilder.AddComponentParameter(14, "Name", defaultTitle);
                seriesBuilder.AddComponentParameter(15, "SeriesType", SeriesType.RadialBar);
                seriesBuilder.AddComponentParameter(16, "XValue", new Func<PieDataItem, object>(e => e.Name));
                // Each x value's bar is the sum of its items' Value as a decimal, so a name with
                // items 3 and 4 shows 7.
                seriesBuilder.AddComponentParameter(17, "YAggregate", new Func<IEnumerable<PieDataItem>, decimal?>(e => (decimal)e.Sum(d => d.Value)));
                seriesBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(18, "\n    ");

        // Rendered in both states, so it receives null while a reload is in flight.
        builder.OpenComponent<NoteMoyenne>(19);
        builder.AddComponentParameter(20, "KpiData", KpiData);
        builder.CloseComponent();

        if (ShowLegend)
        {
            builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<PieDataItem>>(21);
            builder.AddComponentParameter(22, "Data", KpiData?.GetPieDataItems());
            builder.AddComponentParameter(23, "AllowFiltering", false);
            builder.AddComponentParameter(24, "class", "main-table");
            builder.AddComponentParameter(25, "Style", "height: 100%;");
            builder.AddComponentParameter(26, "AllowSorting", true);
            builder.AddComponentParameter(27, "FilterMode", Radzen.FilterMode.Simple);
            builder.AddComponentParameter(28, "AllowPaging", true);
            builder.AddComponentParameter(29, "IsLoading", KpiData == null);
            // Falls back to 0 while KpiData is null.
            builder.AddComponentParameter(30, "Count", KpiData?.GetPieDataItems().Count() ?? 0);
            builder.AddComponentParameter(31, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
            builder.AddComponentParameter(32, "PagerHorizontalAlign", Radzen.HorizontalAlign.Left);
            builder.AddComponentParameter(33, "ShowPagingSummary", true);
            builder.AddComponentParameter(34, "PageSizeText", "Données par page");
            builder.AddComponentParameter(35, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
            builder.AddComponentParameter(36, "EmptyText", "Aucune donnée");
            builder.AddAttribute(37, "Columns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<PieDataItem>>(38);
                columnsBuilder.AddComponentParameter(39, "Property", "Name");
                columnsBuilder.AddComponentParameter(40, "Title", "Description");
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(41, "\n                ");
                columnsBuilder.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<PieDataItem>>(42);
                columnsBuilder.AddComponentParameter(43, "Property", "Value");
                columnsBuilder.AddComponentParameter(44, "Title", "Nombre");
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
