/*
 * Draws the fleet-typology KPI as an ApexCharts polar-area series that sums Nombre per
 * TypeMotorisation, with a detail component below the chart. KpiData also serves as the loading
 * flag: when it is null a SpinnerBlock is rendered instead of the chart, and Update sets it to
 * null before each fetch. The detail component is captured by reference so that clicks on chart
 * points go to its OnSelectedData, and ShowLegend both controls the detail's visibility and is
 * passed to the web service. Filter changes call Update through a callback registered in
 * OnInitializedAsync and removed in Dispose.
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
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public class TypologieDuParcElement : ComponentBase, IKpiCarLossElement<TypologieDuParcData>, IDisposable
{
    /// <summary>
    /// The legend is hidden and sparkline mode is on, and the chart fills its container.
    /// </summary>
    private ApexChartOptions<TypologieDuParcDataItem> options = new()
    {
        Legend = new Legend()
        {
            Show = false
        },
        Chart = new()
        {
            Width = "100%",
            Height = "100%",
            Sparkline = new ChartSparkline()
            {
                Enabled = true
            }
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "kpiContainer");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "kpi-title");
        builder.AddContent(4, Title ?? "Typologie du parc");
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "kpiGraph");
        if (KpiData == null)
        {
            builder.OpenComponent<SpinnerBlock>(8);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ApexChart<TypologieDuParcDataItem>>(9);
            builder.AddComponentParameter(10, "Options", options);
            builder.AddComponentParameter(11, "OnDataPointSelection", EventCallback.Factory.Create<SelectedData<TypologieDuParcDataItem>>(this, _details.OnSelectedData));
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(chart =>
            {
                chart.OpenComponent<ApexPointSeries<TypologieDuParcDataItem>>(13);
                chart.AddComponentParameter(14, "Items", KpiData.Items);
                chart.AddComponentParameter(15, "Name", "Type de motorisation");
                chart.AddComponentParameter(16, "SeriesType", SeriesType.PolarArea);
                chart.AddComponentParameter(17, "XValue", new Func<TypologieDuParcDataItem, object>(e => e.TypeMotorisation));
                // With items Diesel 3, Diesel 2 and Electrique 4, the points are Diesel 5 and
                // Electrique 4, and ordering by descending Y puts Diesel first.
                chart.AddComponentParameter(18, "YAggregate", new Func<IEnumerable<TypologieDuParcDataItem>, decimal?>(e => e.Sum(d => d.Nombre)));
                chart.AddComponentParameter(19, "OrderByDescending", new Func<DataPoint<TypologieDuParcDataItem>, object>(e => e.Y));
                chart.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.OpenComponent<TypologieDuParcElementDetail>(21);
        // While loading, KpiData is null, so the detail receives null Data.
        builder.AddComponentParameter(22, "Data", KpiData?.DetailsItems);
        builder.AddComponentParameter(23, "Visible", ShowLegend);
        builder.AddComponentReferenceCapture(24, value => _details = (TypologieDuParcElementDetail)value);
        builder.CloseComponent();
        builder.CloseElement();
    }

    [Parameter]
    public bool ShowLegend { get; set; }

    [Parameter]
    public string? Title { get; set; }

    /// <summary>
    /// Starts as a placeholder instance, so _details.OnSelectedData can be bound before the
    /// reference capture in BuildRenderTree assigns the rendered detail component.
    /// </summary>
    private TypologieDuParcElementDetail _details { get; set; } = new TypologieDuParcElementDetail();

    [Parameter]
    public IKpiCarLossFilter Filter { get; set; }

    public TypologieDuParcData KpiData { get; internal set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        var onchangeFilter = Filter as IOnChangeProxy;
        if (onchangeFilter != null)
        {
            // The lambda is stored, so Dispose can remove this subscription. Update is not
            // awaited.
            onchangeFilter.AddOnchangeEvent(_onchange = () => { Update(); });
        }
        // Applied only here at init, so a later change to ShowLegend does not reach the chart
        // options.
        options.ShowDetails(ShowLegend);
        await Update();
    }

    private Action _onchange;

    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

    [Inject]
    KpiDataWebService<TypologieDuParcData, IKpiCarLossFilter> kpiDataWebService { get; set; }

    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public async virtual Task Update()
    {
        int reload = ++_reloads;
        // Null makes the next render show the spinner instead of the chart.
        KpiData = null;
        StateHasChanged();
        await Task.Delay(1);
        // ShowLegend is passed as the second argument; the vehicle grid always passes false.
        var kpiData = await kpiDataWebService.GetKpiData(Filter, ShowLegend);
        // A reload that was overtaken by a newer one drops its result here.
        if (reload != _reloads) return;
        KpiData = kpiData;
        StateHasChanged();
        await Task.Delay(1);
    }
}
