/*
 * Shows one car-loss KPI card with a title, a spinner while data loads, then a sparkline chart of
 * CO2 emissions beside last year's values, with a detail panel below it. Data comes from the
 * injected web service for the current filter and ShowLegend. Update clears the data, re-renders,
 * fetches and then stores the answer. When the filter can signal changes, a handler registered in
 * OnInitializedAsync runs Update on each change, and Dispose removes that same handler. Selecting
 * a chart point is passed on to the detail panel through the reference captured during rendering.
 */
using ApexCharts;
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Constantes;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;
using Dravotra.Reports.Lib.WebServices;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public class RejetCo2Element : ComponentBase, IKpiCarLossElement<RejetCO2Data>, IDisposable
{
    [Parameter]
    public bool ShowLegend { get; set; }
    [Parameter]
    public string? Title { get; set; }
    
    [Inject] private KpiDataWebService<RejetCO2Data, IKpiCarLossFilter> kpiDataWebService { get; set; }

    [Parameter] public IKpiCarLossFilter Filter { get; set; }

    /// <summary>
    /// One options object is kept for the component's lifetime, reused on every render and passed
    /// to ShowDetails during initialisation.
    /// </summary>
    ApexChartOptions<RejetCO2DataItem> options = new()
    {
        Stroke = new Stroke() { Curve = Curve.Smooth, Width = 1.5 },
        Chart = new Chart()
        {
            Toolbar = new Toolbar() { Show = false },
            Selection = new () { Enabled = false, Fill = new () { Opacity = 0 } },
            Zoom = new Zoom() {Enabled = false},
            DefaultLocale = "fr",
            Locales = [ApexCharpConstante.ChartLocale],
            Width = "100%",
            Height = "100%",
            Sparkline = new ChartSparkline() {Enabled = true}
        },
        Tooltip = new Tooltip()
        {
            Style = new TooltipStyle { FontSize = "0.7rem" },
            X = new TooltipX() { Format = "MMM yy" },
        },
        Legend = new Legend
        {
            Show = false
        },
        Xaxis = new XAxis() { Type = XAxisType.Datetime, Labels = new XAxisLabels() { Show = false } },
        Yaxis = [new()
        {
            Title = new AxisTitle() { Text = "Rejet CO2 (kg)", Rotate = 90 }, DecimalsInFloat = 2,
            Labels = new YAxisLabels() { Show = false },
        }
        ],
        Grid = new Grid { Padding = new Padding { Left = -5, Right = - 8 } },
    };
    public KpiDataWebService<RejetCO2Data, IKpiCarLossFilter> KpiDataWebService => kpiDataWebService;

    public RejetCO2Data KpiData { get; internal set; }

    /// <summary>
    /// Sequence numbers are fixed per position in this method so Blazor can match elements between
    /// renders; they must stay unique and unchanged when lines move.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kpiContainer");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "kpi-title");
        builder.AddContent(4, Title ?? "Rejet CO2");
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "kpiGraph");
        // Null data means a load is in progress, so the spinner takes the chart's place.
        if (KpiData == null)
        {
            builder.OpenComponent<SpinnerBlock>(7);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ApexChart<RejetCO2DataItem>>(8);
            // Point selection is forwarded to the detail panel; _details is read when this
            // callback is built.
            builder.AddComponentParameter(9, "OnDataPointSelection",
                EventCallback.Factory.Create<SelectedData<RejetCO2DataItem>>(this, _details.OnSelectedData));
            builder.AddComponentParameter(10, "Options", options);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(series =>
            {
                series.OpenComponent<ApexPointSeries<RejetCO2DataItem>>(12);
                series.AddComponentParameter(13, "Items", KpiData.Items);
                series.AddComponentParameter(14, "Name", "Rejet CO2 total");
                series.AddComponentParameter(15, "SeriesType", SeriesType.Line);
                // Date is used as a tick count for the DateTime, so items with equal Date values
                // land on the same x position.
                series.AddComponentParameter(16, "XValue", (Func<RejetCO2DataItem, object>)(e => new DateTime(e.Date)));
                // Points sharing an x value are averaged, so two items on one date with 10 and 20
                // give 15.
                series.AddComponentParameter(17, "YAggregate",
                    (Func<IEnumerable<RejetCO2DataItem>, decimal?>)(e => e.Average(d => (decimal)d.ValeurRejetCo2)));
                series.CloseComponent();

                // The second line reads the previous-year value from the same items, so both lines
                // share their dates.
                series.OpenComponent<ApexPointSeries<RejetCO2DataItem>>(18);
                series.AddComponentParameter(19, "Items", KpiData.Items);
                series.AddComponentParameter(20, "Name", "Rejet CO2 année précédente");
                series.AddComponentParameter(21, "SeriesType", SeriesType.Line);
                series.AddComponentParameter(22, "XValue", (Func<RejetCO2DataItem, object>)(e => new DateTime(e.Date)));
                series.AddComponentParameter(23, "YAggregate",
                    (Func<IEnumerable<RejetCO2DataItem>, decimal?>)(e => e.Average(d => (decimal)d.ValeurRejetCo2AnneePrece)));
                series.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The panel is built in both states, so its reference is already captured from the spinner
        // render when the chart first needs it; until data arrives it gets null Data.
        builder.OpenComponent<RejetCo2ElementDetail>(24);
        builder.AddComponentParameter(25, "Data", KpiData?.DetailsItems);
        builder.AddComponentParameter(26, "Visible", ShowLegend);
        builder.AddComponentReferenceCapture(27, value => _details = (RejetCo2ElementDetail)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (Filter is IOnChangeProxy p)
        {
            // The delegate is kept in _onchange so that Dispose removes this same instance.
            p.AddOnchangeEvent(_onchange = () =>
            {
                Update();
            });
        }
        // Applied before the first fetch, using the ShowLegend value known at initialisation.
        options.ShowDetails(ShowLegend);
        await Update();
    }

    private Action _onchange;

    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);
    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public virtual async Task Update()
    {
        // The counter identifies this reload; if reloads 1 and 2 overlap and reload 1 answers
        // last, 1 differs from 2 and its result is dropped.
        int reload = ++_reloads;
        KpiData = null;
        StateHasChanged();
        // The short delay yields so the spinner can render before the request starts waiting.
        await Task.Delay(1);
        var kpiData = await KpiDataWebService.GetKpiData(Filter, ShowLegend);
        if (reload != _reloads) return;
        KpiData = kpiData;
        StateHasChanged();
        await Task.Delay(1);
    }
    private RejetCo2ElementDetail _details;
}
