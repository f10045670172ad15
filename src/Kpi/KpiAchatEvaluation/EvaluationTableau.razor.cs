/*
 * Loads evaluation table data from the KPI web service for the current Filter and shows it in a
 * paged, sortable Radzen grid, with an eye icon on each row that opens a page in a new tab. On
 * initialisation it subscribes Update to the filter's change event, when the filter supports one,
 * and then loads once. Dispose removes that same delegate. Update marks the grid as loading,
 * awaits the service and applies only the answer of the latest reload. The render tree is built by
 * hand, and BuildColumns supplies the grid's columns.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;
using Dravotra.Reports.Front.Client.Extensions;
using Dravotra.Reports.Lib.WebServices;
using com.evrivo.lib.BlazorComponents.Components.Buttons;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;

namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation;

public class EvaluationTableau : ComponentBase, IKpiAchatEvaluationElement<TableauEvaluationData>, IDisposable
{
    [Parameter]
    public string Title { get; set; }
    
    [Parameter]
    public IKpiAchatEvaluationFilter Filter { get; set; }
    /// <summary>
    /// Null when Filter does not implement IOnChangeProxy. In that case nothing subscribes, and
    /// filter changes never trigger a reload.
    /// </summary>
    private IOnChangeProxy? onchangeFilter => Filter as IOnChangeProxy;
    
    /// <summary>
    /// Starts as an empty instance so that BuildRenderTree, which reads KpiData.Items, has an
    /// object to read before the first load finishes.
    /// </summary>
    public TableauEvaluationData KpiData { get; internal set; } = new TableauEvaluationData();
        
    private bool _loading = true;
    /// <summary>
    /// Kept in a field so that Dispose removes the exact delegate instance that was added. A new
    /// lambda would not match the subscribed one.
    /// </summary>
    private Action _onchange;

    [Inject]
    private LoginWebService loginWebService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private KpiDataWebService<TableauEvaluationData, IKpiAchatEvaluationFilter> kpiDataWebService { get; set; }

    [Inject]
    private IJSRuntime js { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        
        // The Task returned by Update is discarded, so the change event does not wait for the
        // reload to finish.
        _onchange = () => Update();
        
        if (onchangeFilter != null)
        {
            onchangeFilter.AddOnchangeEvent(_onchange);
        }

        _loading = false;

        await Update();
    }

    /// <summary>
    /// Uses the same null-conditional proxy as the subscription, so a filter without change events
    /// is simply skipped here.
    /// </summary>
    public void Dispose() => onchangeFilter?.RemoveOnchangeEvent(_onchange);

    // Counts the reloads started, so that only the latest one shows its answer.
    private int _reloads;

    public virtual async Task Update()
    {
        // Each call takes a new ticket. Example: reload A gets 1 and reload B gets 2. If A's
        // answer arrives after B started, 1 != 2 and A's data is dropped, while B later applies
        // its own.
        int reload = ++_reloads;
        _loading = true;
        StateHasChanged();
        
        var kpiData = await kpiDataWebService.GetKpiData(Filter, false);
        // A stale reload returns before touching _loading, so the grid stays in loading state
        // until the newest reload clears it.
        if (reload != _reloads) return;
        KpiData = kpiData;

        _loading = false;
        StateHasChanged();
    }

    private void RedirectToPv(TableauEvaluationDataItem data)
    {
        // The row's IdPvRecette is substituted for every "{id}" placeholder in the configured URL.
        // The JS runtime is passed because the extension opens a new tab.
        NavigationManager.NavigateToNewTab(js, loginWebService.ClientConfig.VisualisationPvUrl.Replace("{id}", data.IdPvRecette)); 
    }

    /// <summary>
    /// The sequence numbers are fixed literals the renderer uses to diff successive renders. They
    /// must stay constant and unique across this method, BuildColumns and the templates when
    /// columns are edited.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "display:flex; flex-direction:column; gap:0rem; height:100%;overflow:auto;");

        builder.OpenComponent<RadzenDataGrid<TableauEvaluationDataItem>>(2);
        builder.AddAttribute(3, "Data", KpiData.Items);
        builder.AddAttribute(4, "AllowFiltering", false);
        builder.AddAttribute(5, "class", "main-table");
        builder.AddAttribute(6, "Style", "height: 100%;");
        builder.AddAttribute(7, "AllowSorting", true);
        builder.AddAttribute(8, "FilterMode", FilterMode.Simple);
        builder.AddAttribute(9, "IsLoading", _loading);
        builder.AddAttribute(10, "AllowPaging", true);
        // Count is the full item count, so the grid pages through the in-memory list itself.
        builder.AddAttribute(11, "Count", KpiData.Items.Count);
        builder.AddAttribute(12, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50, 100, 500 });
        builder.AddAttribute(13, "PagerHorizontalAlign", HorizontalAlign.Left);
        builder.AddAttribute(14, "ShowPagingSummary", true);
        builder.AddAttribute(15, "EmptyText", "Aucune donnée");
        builder.AddAttribute(16, "PageSizeText", "Données par page");
        builder.AddAttribute(17, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
        builder.AddAttribute(18, "Columns", new RenderFragment(BuildColumns));
        // Sequence numbers 19 to 51 are used inside BuildColumns, so the empty template continues
        // at 52 and 53.
        builder.AddAttribute(52, "EmptyTemplate", new RenderFragment(emptyBuilder =>
        {
            emptyBuilder.AddMarkupContent(53, "<div style=\"text-align:center\">Aucune donnée</div>");
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(19);
        builder.AddAttribute(20, "Property", "Numero");
        builder.AddAttribute(21, "Title", "Numéro");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(23);
        builder.AddAttribute(24, "Property", "Founisseur");
        builder.AddAttribute(25, "Title", "Founisseur");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(27);
        builder.AddAttribute(28, "Property", "Type");
        builder.AddAttribute(29, "Title", "Type");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(31);
        builder.AddAttribute(32, "Property", "Evaluateur");
        builder.AddAttribute(33, "Title", "Evaluateur");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(35);
        builder.AddAttribute(36, "Property", "Date");
        builder.AddAttribute(37, "Title", "Date");
        builder.AddAttribute(38, "FormatString", "{0:dd MMMM yyyy}");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(40);
        builder.AddAttribute(41, "Property", "Note");
        builder.AddAttribute(42, "Title", "Note");
        builder.CloseComponent();

        // Each row's item is captured by the lambda, so clicking an icon navigates for that row
        // only.
        RenderFragment<TableauEvaluationDataItem> template = data => iconBuilder =>
        {
            iconBuilder.OpenComponent<CustomIcon>(49);
            iconBuilder.AddAttribute(50, "Class", "fa fa-eye");
            iconBuilder.AddAttribute(51, "OnClick", EventCallback.Factory.Create(this, () => RedirectToPv(data)));
            iconBuilder.CloseComponent();
        };

        // This column has no Property and sorting is off, because it only hosts the icon template.
        builder.OpenComponent<RadzenDataGridColumn<TableauEvaluationDataItem>>(44);
        builder.AddAttribute(45, "Title", "");
        builder.AddAttribute(46, "Width", "3rem");
        builder.AddAttribute(47, "Sortable", false);
        builder.AddAttribute(48, "Template", template);
        builder.CloseComponent();
    }
}
