/*
 * Blazor component that draws a kilometre KPI card: a title, then either a spinner while data is
 * missing or an ApexCharts chart with three series, then a KmParcouruElementDetail fed with the
 * detail rows. On initialization it subscribes to the filter's change notification when the filter
 * implements IOnChangeProxy, adjusts the chart options from ShowLegend and loads data through
 * Update. Each Update clears KpiData so the spinner shows, fetches from KpiDataWebService with the
 * current Filter and keeps the result only if no later Update has started. Dispose removes the
 * change handler that initialization registered.
 */
using ApexCharts;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;
using Dravotra.Reports.Lib.WebServices;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public class KmParcouruElement : ComponentBase, IKpiCarLossElement<KmParcouruData>, IDisposable
{
    private KmParcouruElementDetail _details;

    /// <summary>
    /// Shared options for every render; OnInitializedAsync mutates this instance before the first
    /// data load, so the changes reach the chart.
    /// </summary>
    private ApexChartOptions<KmParcouruDataItem> options = new()
    {
        Stroke = new Stroke() { Curve = Curve.Smooth, Width = 1.5 },
        Chart = new ApexCharts.Chart()
        {
            Toolbar = new Toolbar() { Show = false },
            Selection = new Selection()
            {
                Enabled = false,
                Fill = new SelectionFill()
                {
                    Opacity = 0
                },
            },
            Zoom = new Zoom() { Enabled = false },
            DefaultLocale = "fr",
            Locales = new List<ChartLocale>() { Constantes.ApexCharpConstante.ChartLocale },
            Width = "100%",
            Height = "100%",
            Sparkline = new ChartSparkline() { Enabled = true }
        },
        Tooltip = new Tooltip()
        {
            Style = new TooltipStyle()
            {
                FontSize = "0.7rem"
            },
            X = new TooltipX()
            {
                Format = "MMM yy"
            },
        },
        Legend = new ApexCharts.Legend() { Show = false },
        Xaxis = new ApexCharts.XAxis()
        {
            Type = ApexCharts.XAxisType.Datetime,
            Labels = new XAxisLabels()
            {
                Show = false
            }
        },
        Yaxis = new List<YAxis>()
        {
            new()
            {
                // Three y axes are declared; the first sits on the opposite side, and
                // OnInitializedAsync hides the last one.
                Title = new AxisTitle()
                {
                    Text = "Moyenne kilométrage par véhicule (Km)",
                    Rotate = 270
                },
                DecimalsInFloat = 0,
                Labels = new()
                {
                    Show = false
                },
                Opposite = true
            },
            new()
            {
                Title = new AxisTitle()
                {
                    Text = "Kilométrage total (Km)",
                    Rotate = 270
                },
                DecimalsInFloat = 0,
                Labels = new()
                {
                    Show = false
                },
                SeriesName = "Kilomètres"
            },
            new()
            {
                Title = new AxisTitle()
                {
                    Text = "Kilométrage total (Km)",
                    Rotate = 270
                },
                DecimalsInFloat = 0,
                Labels = new()
                {
                    Show = false
                },
                SeriesName = "Kilomètres"
            }
        },
        Grid = new Grid()
        {
            Padding = new Padding()
            {
                Left = -5,
                Right = -9
            }
        }
    };

    /// <inheritdoc/>
    [Parameter]
    public bool ShowLegend { get; set; }

    /// <inheritdoc/>
    [Parameter]
    public string? Title { get; set; }

    /// <inheritdoc/>
    [Inject]
    private KpiDataWebService<KmParcouruData, IKpiCarLossFilter> kpiDataWebService { get; set; }
    public KpiDataWebService<KmParcouruData, IKpiCarLossFilter> KpiDataWebService => kpiDataWebService;

    /// <inheritdoc/>
    [Parameter]
    public IKpiCarLossFilter Filter { get; set; }

    /// <inheritdoc/>
    public KmParcouruData KpiData { get; internal set; }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diffing can match each element and component
    /// across renders; changing them per render would force rebuilds.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kpiContainer");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "kpi-title");
        builder.AddContent(4, Title ?? "Km parcouru");
        builder.CloseElement();
        builder.AddMarkupContent(5, "\n    ");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "kpiGraph");
        // While KpiData is null the spinner stands in for the chart; Update sets it to null at the
        // start of each reload.
        if (KpiData == null)
        {
            builder.OpenComponent<SpinnerBlock>(8);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ApexChart<KmParcouruDataItem>>(9);
            // _details is read only when data exists; an earlier render that showed the spinner
            // has already run the reference capture below, so it is set by then.
            builder.AddComponentParameter(10, "OnDataPointSelection",
                EventCallback.Factory.Create<SelectedData<KmParcouruDataItem>>(this, _details.OnSelectedData));
            builder.AddComponentParameter(11, "Options", options);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(chart =>
            {
                chart.OpenComponent<ApexPointSeries<KmParcouruDataItem>>(13);
                chart.AddComponentParameter(14, "Items", KpiData.Items);
                chart.AddComponentParameter(15, "Name", "Moyenne kilométrage par véhicule");
                chart.AddComponentParameter(16, "SeriesType", SeriesType.Line);
                // Date goes to the DateTime constructor that takes ticks, giving the x value on
                // the datetime axis.
                chart.AddComponentParameter(17, "XValue", new Func<KmParcouruDataItem, object>(e => new DateTime(e.Date)));
                // Items sharing an x value are combined by averaging, e.g. two items in the same
                // month with MoyenneKm 100 and 300 plot as 200.
                chart.AddComponentParameter(18, "YAggregate",
                    new Func<IEnumerable<KmParcouruDataItem>, decimal?>(e => e.Average(d => (decimal)d.MoyenneKm)));
                chart.AddComponentParameter(19, "Color", "#F3B415");
                chart.CloseComponent();
                chart.AddMarkupContent(20, "\n                ");

                chart.OpenComponent<ApexPointSeries<KmParcouruDataItem>>(21);
                chart.AddComponentParameter(22, "Items", KpiData.Items);
                chart.AddComponentParameter(23, "Name", "Kilomètres");
                chart.AddComponentParameter(24, "SeriesType", SeriesType.Bar);
                chart.AddComponentParameter(25, "XValue", new Func<KmParcouruDataItem, object>(e => new DateTime(e.Date)));
                chart.AddComponentParameter(26, "YAggregate",
                    new Func<IEnumerable<KmParcouruDataItem>, decimal?>(e => e.Average(d => (decimal)d.ValeurKmTotal)));
                chart.AddComponentParameter(27, "Color", "#003399");
                chart.CloseComponent();
                chart.AddMarkupContent(28, "\n                ");

                chart.OpenComponent<ApexPointSeries<KmParcouruDataItem>>(29);
                chart.AddComponentParameter(30, "Items", KpiData.Items);
                chart.AddComponentParameter(31, "Name", "Kilomètres année précédente");
                chart.AddComponentParameter(32, "SeriesType", SeriesType.Bar);
                chart.AddComponentParameter(33, "XValue", new Func<KmParcouruDataItem, object>(e => new DateTime(e.Date)));
                chart.AddComponentParameter(34, "YAggregate",
                    new Func<IEnumerable<KmParcouruDataItem>, decimal?>(e => e.Average(d => (decimal)d.ValeurKmTotalAnneePrece)));
                chart.AddComponentParameter(35, "Color", "#e62e00");
                chart.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(36, "\n    ");

        builder.OpenComponent<KmParcouruElementDetail>(37);
        // Null-conditional because the detail component is rendered even before data arrives.
        builder.AddComponentParameter(38, "Data", KpiData?.DetailsItems);
        builder.AddComponentParameter(39, "Visible", ShowLegend);
        // Keeps a reference to the detail component so the chart's point-selection callback can
        // forward to it.
        builder.AddComponentReferenceCapture(40, value => _details = (KmParcouruElementDetail)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <inheritdoc/>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Only filters that implement IOnChangeProxy notify changes; others load once at
        // initialization.
        if (Filter is IOnChangeProxy p)
        {
            // The handler is stored in _onchange so Dispose can remove the same delegate.
            p.AddOnchangeEvent(_onchange = () =>
            {
                // Fire-and-forget: the handler is synchronous, and stale results are dropped by
                // the reload counter in Update.
                _ = Update();
            });
        }

        options.ShowDetails<KmParcouruDataItem>(ShowLegend);
        options.Yaxis.Last().Show = false;

        await Update();
    }

    private Action _onchange;

    /// <summary>
    /// If Filter is not an IOnChangeProxy, nothing was registered and nothing is removed.
    /// </summary>
    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    /// <inheritdoc/>
    public virtual async Task Update()
    {
        // Example: reload A takes 1, reload B takes 2; when A's answer arrives 1 differs from
        // _reloads (2), so A returns and only B's data is shown.
        int reload = ++_reloads;
        KpiData = null;
        // Rendering with null data shows the spinner; the short delay yields so that render
        // happens before the fetch is awaited.
        StateHasChanged();
        await Task.Delay(1);
        // ShowLegend is passed along with the filter to the web service.
        var kpiData = await KpiDataWebService.GetKpiData(Filter, ShowLegend);
        // A newer Update started while this one awaited, so this answer is dropped.
        if (reload != _reloads) return;
        KpiData = kpiData;
        StateHasChanged();
        await Task.Delay(1);
    }
}
