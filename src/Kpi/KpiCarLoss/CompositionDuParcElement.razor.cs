/*
 * Loads composition data for a car-loss filter through the KPI data web service and reloads it
 * whenever the filter changes. The chart options are a fixed sparkline with the legend hidden, and
 * ShowLegend is applied to the options and also sent with each data request. Each reload first
 * clears the data and renders, then fetches, and drops any answer that a newer reload has
 * overtaken.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;
using Dravotra.Reports.Lib.WebServices;
using ApexCharts;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public partial class CompositionDuParcElement : ComponentBase, IKpiCarLossElement<CompositionDuParcData>, IDisposable
{
    [Parameter]
    public bool ShowLegend { get; set; }
    
    [Parameter]
    public string? Title { get; set; }
    
    public KpiDataWebService<CompositionDuParcData, IKpiCarLossFilter> KpiDataWebService => kpiDataWebService;
    
    [Parameter]
    public IKpiCarLossFilter Filter { get; set; }
    /// <summary>
    /// Null while a reload is in progress.
    /// </summary>
    public CompositionDuParcData KpiData { get; internal set; }

    private ApexChartOptions<CompositionDuParcDataItem> options = new ApexChartOptions<CompositionDuParcDataItem>()
    {
        Legend =  new Legend()
        {
            Show = false
        },
        Chart = new Chart()
        {
            Width = "100%",
            Height = "100%",
            Sparkline = new()
            {
                Enabled = true
            }
        }
    };
    private CompositionDuParcElementDetail _details;
    
    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        IOnChangeProxy? filterOnchange = this.Filter as IOnChangeProxy;
        filterOnchange?.AddOnchangeEvent(_onchange = () =>
        {
            // The returned task is not awaited, so quick filter edits can start overlapping
            // reloads, which _reloads sorts out.
            this.Update();
        });
        
        options.ShowDetails(ShowLegend);
        await this.Update();
    }

    private Action _onchange;

    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);
    
    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public virtual async Task Update()
    {
        // Example: two edits start reloads 1 and 2; when reload 1's answer arrives, _reloads is 2,
        // so that answer is discarded.
        int reload = ++_reloads;
        this.KpiData = null;
        StateHasChanged();
        // Yielding briefly gives the cleared state a chance to render before the request starts.
        await Task.Delay(1);
        var kpiData = await this.KpiDataWebService.GetKpiData(Filter, ShowLegend);
        if (reload != _reloads) return;
        this.KpiData = kpiData;
        StateHasChanged();
        await Task.Delay(1);
    }
}
