/*
 * Blazor component that fetches incident-cost KPI data for the current filter through an injected
 * web service, and holds options for a sparkline chart whose tooltip appends " €" to each value.
 * On initialization it subscribes to the filter's change event when the filter supports one, so
 * each filter change triggers a reload, and Dispose removes that same handler. Each reload clears
 * the shown data first and keeps the answer only if no newer reload has started meanwhile.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Helpers;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;
using Dravotra.Reports.Lib.WebServices;
using ApexCharts;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public partial class CoutIncidentElement : ComponentBase, IKpiCarLossElement<CoutIncidentData>, IDisposable
{
    [Inject] KpiDataWebService<CoutIncidentData,IKpiCarLossFilter> kpiDataWebService { get; set; } = null!;
    
    private CoutIncidentElementDetail _details;

    [Parameter] public bool ShowLegend { get; set; }
    [Parameter] public string Title { get; set; }

    public KpiDataWebService<CoutIncidentData, IKpiCarLossFilter> KpiDataWebService => kpiDataWebService;
    
    [Parameter] public IKpiCarLossFilter Filter { get; set; }
    public CoutIncidentData KpiData { get; internal set; }
    private ApexChartOptions<CoutIncidentDataItem> options = new()
    {
        Legend = new Legend{
            Show = false
        },
        Chart = new Chart() { Width = "100%", Height = "100%", Sparkline = new ChartSparkline
        {
            Enabled = true
        }},
        Tooltip = new Tooltip
        {
            Y = new TooltipY
            {
                Formatter = "function(value, opts) { return value + ' €'; }"
            }
        }
    };

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (Filter is IOnChangeProxy onChangeFilter)
            onChangeFilter.AddOnchangeEvent(_onchange = () => Update());

        options.ShowDetails(ShowLegend);

        await Update();
    }

    /// <summary>
    /// Stored so Dispose can pass the same delegate to RemoveOnchangeEvent; it stays null when the
    /// filter is not an IOnChangeProxy.
    /// </summary>
    private Action _onchange;

    public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public virtual async Task Update()
    {
        int reload = ++_reloads;
        //On supprime les informations affichées avant de charger la nouvelle requête
        KpiData = null;
        StateHasChanged();
        // Yielding here lets the cleared state render before the request is awaited.
        await Task.Delay(1);
        
        //On charge la nouvelle requête
        var kpiData = await KpiDataWebService.GetKpiData(Filter,ShowLegend);
        // Example: a filter change starts reload 1, then another starts reload 2; if reload 1's
        // answer arrives afterwards, 1 differs from 2 and that answer is dropped.
        if (reload != _reloads) return;
        KpiData = kpiData;
        
        //On met à jour l'affichage pour afficher les nouvelles données
        StateHasChanged();
        await Task.Delay(1);
    }
}
