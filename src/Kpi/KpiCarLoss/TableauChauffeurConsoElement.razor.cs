/*
 * Shows a paged, sortable Radzen grid of monthly driver fuel-consumption rows, with the grid and
 * its columns built by hand through RenderTreeBuilder. On initialization the component subscribes
 * Update to the filter's change proxy, when the filter offers one, and then loads data once.
 * Dispose removes that same subscription. Update fetches KPI data through the injected web
 * service, drops answers from reloads that a newer one has superseded, and passes the result
 * through FilterConso. FilterConso keeps only rows whose ConsoDiff reaches the percentage typed in
 * the extra column's header. The grid binds to the filtered list, so both new data and a new
 * threshold reach the grid only through FilterConso.
 */
namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss
{
    using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
    using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
    using Dravotra.Reports.Lib.WebServices;
    using com.evrivo.lib.BlazorComponents.Components.Inputs;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Radzen;
    using Radzen.Blazor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class TableauChauffeurConsoElement : ComponentBase, IKpiCarLossElement<TableauChauffeurConsoData>, IDisposable
    {
        /// <summary>
        /// Each tuple becomes one grid column in BuildColumns, in this order. When Format is set it
        /// is passed as FormatString; for example, Mois shows a date as a month name and a year.
        /// </summary>
        private static readonly (string Property, string Title, string? Format)[] _columns =
        {
            ("Nom", "Nom", null),
            ("Prenom", "Prénom", null),
            ("Poste", "Poste", null),
            ("Mois", "Mois", "{0:MMMM yyyy}"),
            ("Categorie", "Catégorie", null),
            ("Marque", "Marque", null),
            ("Modele", "Modèle", null),
            ("Immatriculation", "Immatriculation", null),
            ("Proprietaire", "Propriétaire", null),
            ("ConsoMoy", "Conso moyenne (L/100Km)", null),
        };

        [Parameter] public string? Title { get; set; }

        /// <summary>
        /// Threshold in percent taken from the header input; null turns the consumption filter off.
        /// </summary>
        public long? _percentFilter { get; set; } = null;

        [Parameter] public IKpiCarLossFilter? Filter { get; set; }
        public TableauChauffeurConsoData KpiData { get; internal set; } = new TableauChauffeurConsoData();
        [Inject] private KpiDataWebService<TableauChauffeurConsoData, IKpiCarLossFilter> kpiDataWebService { get; set; } = default!;
        /// <summary>
        /// Rows the grid shows; FilterConso replaces this list with a new one each time it runs.
        /// </summary>
        private List<TableauChauffeurConsoDataItem> _filteredItems { get; set; } = new();


        private bool _loading = true;
        /// <summary>
        /// Kept in a field so that Dispose removes the same delegate instance that
        /// OnInitializedAsync added.
        /// </summary>
        private Action? _onchange;

        /// <summary>
        /// Null when Filter is null or lacks the proxy interface; the grid then never reloads when
        /// the filter changes.
        /// </summary>
        private com.evrivo.lib.proxy.IOnChangeProxy? onchangeFilter => Filter as com.evrivo.lib.proxy.IOnChangeProxy;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "display:flex; flex-direction:column; gap:0rem; height:100%;overflow:auto;");
            builder.AddMarkupContent(2, "<h4>Consommations Mensuelles</h4>");
            builder.OpenComponent<RadzenDataGrid<TableauChauffeurConsoDataItem>>(3);
            builder.AddComponentParameter(4, "Data", _filteredItems);
            builder.AddComponentParameter(5, "AllowFiltering", false);
            builder.AddComponentParameter(6, "class", "main-table");
            builder.AddComponentParameter(7, "Style", "height: 100%;");
            builder.AddComponentParameter(8, "AllowSorting", true);
            builder.AddComponentParameter(9, "FilterMode", FilterMode.Advanced);
            builder.AddComponentParameter(10, "IsLoading", _loading);
            builder.AddComponentParameter(11, "AllowPaging", true);
            // Count is the full filtered count, so the grid pages in memory over _filteredItems.
            builder.AddComponentParameter(12, "Count", _filteredItems.Count);
            builder.AddComponentParameter(13, "PageSizeOptions", new int[] { 5, 10, 20, 30, 40, 50, 100, 500 });
            builder.AddComponentParameter(14, "PagerHorizontalAlign", HorizontalAlign.Left);
            builder.AddComponentParameter(15, "ShowPagingSummary", true);
            builder.AddComponentParameter(16, "PageSizeText", "Données par page");
            builder.AddComponentParameter(17, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
            builder.AddComponentParameter(18, "EmptyText", "Aucune donnée");
            builder.AddAttribute(19, "Columns", new RenderFragment(BuildColumns));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            foreach (var (property, title, format) in _columns)
            {
                builder.OpenComponent<RadzenDataGridColumn<TableauChauffeurConsoDataItem>>(20);
                builder.AddComponentParameter(21, "Property", property);
                builder.AddComponentParameter(22, "Title", title);
                if (format is not null)
                {
                    builder.AddComponentParameter(23, "FormatString", format);
                }
                builder.CloseComponent();
            }

            builder.OpenComponent<RadzenDataGridColumn<TableauChauffeurConsoDataItem>>(30);
            builder.AddComponentParameter(31, "Property", "ConsoRef");
            builder.AddComponentParameter(32, "Title", "Conso constructeur (L/100Km)");
            // ConsoRef is cast to object so both branches of the conditional share one type; a
            // missing value shows as "Non renseigné".
            builder.AddAttribute(33, "Template", new RenderFragment<TableauChauffeurConsoDataItem>(data => content =>
                content.AddContent(34, data.ConsoRef.HasValue ? (object)data.ConsoRef : "Non renseigné")));
            builder.CloseComponent();

            // Column with no Property that only hosts the threshold input in its header; it has
            // nothing to sort on, so sorting is turned off.
            builder.OpenComponent<RadzenDataGridColumn<TableauChauffeurConsoDataItem>>(40);
            builder.AddComponentParameter(41, "Sortable", false);
            builder.AddAttribute(42, "HeaderTemplate", new RenderFragment(BuildConsoFilterHeader));
            builder.CloseComponent();
        }

        private void BuildConsoFilterHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "style", "width: 100%; padding: 0 .5rem;");
            builder.OpenComponent<LongInput>(52);
            // A change only refilters the loaded KpiData and makes no web call; FilterConso reads
            // the value that ValueChanged stores in _percentFilter.
            builder.AddComponentParameter(53, "OnChange", new AComponentBase<long?>.OnChangeMethod(FilterConso));
            builder.AddComponentParameter(54, "Placeholder", "δ Conso (%)");
            builder.AddComponentParameter(55, "Style", "width:100%;");
            builder.AddComponentParameter(56, "Value", _percentFilter);
            builder.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => _percentFilter = value));
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            _onchange = () => Update();
            if (onchangeFilter is not null)
            {
                onchangeFilter.AddOnchangeEvent(_onchange);
            }

            // Update sets _loading back to true while the fetch is pending.
            _loading = false;
            await Update();
        }

        public void Dispose() => onchangeFilter?.RemoveOnchangeEvent(_onchange);

        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        public virtual async Task Update()
        {
            // For example, two filter changes start reloads 1 and 2. If reload 1 answers after
            // reload 2 has started, _reloads is 2, so reload 1 returns without touching KpiData or
            // the loading flag.
            int reload = ++_reloads;
            _loading = true;
            // Filter is assumed to be set; it is passed on without a null check.
            var kpiData = await kpiDataWebService.GetKpiData(Filter!, false);
            if (reload != _reloads) return;
            KpiData = kpiData;
            FilterConso();
            _loading = false;
            StateHasChanged();
            await Task.Delay(1);
        }

        private void FilterConso()
        {
            _loading = true;
            // With a threshold of 10, a row whose ConsoDiff is 12 is kept and one at 8 is dropped;
            // with no threshold every row is kept.
            _filteredItems = KpiData.Items.Where(i => (!_percentFilter.HasValue) || (i.ConsoDiff >= _percentFilter)).ToList();
            _loading = false;
            StateHasChanged();
        }

    }
}
