/*
 * Shows the car-loss KPI vehicle rows in a sortable, paged Radzen grid and turns the rows the user
 * selects into the filter's VehiculeIds. On init it registers a stored callback on the filter's
 * change event when the filter is an IOnChangeProxy, then loads data through the injected web
 * service; each later filter change reloads through Update. Setting RowSelected detaches that
 * callback while it writes VehiculeIds and attaches it again afterwards, so a change event raised
 * by that write does not reach this component's own handler. Dispose removes the same stored
 * callback.
 */
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;
using Dravotra.Reports.Lib.WebServices;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss
{
    public class TableauVehiculeElement : ComponentBase, IKpiCarLossElement<TableauVehiculeData>, IDisposable
    {
        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// gaps in the numbering are harmless as long as each value stays constant and increasing
        /// within its fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "display:flex; flex-direction:column; gap:0rem; height:100%;overflow:auto;");
            builder.AddMarkupContent(2, "<h4>Vehicules</h4>");
            builder.OpenComponent<RadzenDataGrid<TableauVehiculeDataItem>>(3);
            builder.AddComponentParameter(4, "Data", KpiData.Items);
            builder.AddComponentParameter(5, "AllowFiltering", false);
            builder.AddComponentParameter(6, "class", "main-table");
            builder.AddComponentParameter(7, "Style", "height: 100%;");
            builder.AddComponentParameter(8, "AllowSorting", true);
            builder.AddComponentParameter(9, "FilterMode", FilterMode.Advanced);
            // _loading is switched by Update, so the grid shows its loading state while a fetch is
            // in flight.
            builder.AddComponentParameter(10, "IsLoading", _loading);
            builder.AddComponentParameter(11, "AllowPaging", true);
            // Count is the size of the full in-memory list and the grid pages over Items itself,
            // so 120 items at 10 per page gives "Page 1 sur 12 (Total : 120 données)".
            builder.AddComponentParameter(12, "Count", KpiData.Items.Count);
            builder.AddComponentParameter(13, "SelectionMode", DataGridSelectionMode.Multiple);
            builder.AddComponentParameter(14, "PageSizeOptions", new int[] { 5, 10, 20, 30, 40, 50, 100, 500 });
            builder.AddComponentParameter(15, "PagerHorizontalAlign", HorizontalAlign.Left);
            builder.AddComponentParameter(16, "ShowPagingSummary", true);
            builder.AddComponentParameter(17, "EmptyText", "Aucune donnée");
            builder.AddComponentParameter(18, "PageSizeText", "Données par page");
            builder.AddComponentParameter(19, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
            // Value and ValueChanged form a two-way binding: each selection change goes through
            // the RowSelected setter, which pushes the selected ids into the filter.
            builder.AddComponentParameter(20, "Value", RowSelected);
            builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<IList<TableauVehiculeDataItem>>(this, value => RowSelected = value));
            builder.AddAttribute(22, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(23);
                columns.AddComponentParameter(24, "Property", "Categorie");
                columns.AddComponentParameter(25, "Title", "Catégorie");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(27);
                columns.AddComponentParameter(28, "Property", "Marque");
                columns.AddComponentParameter(29, "Title", "Marque");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(31);
                columns.AddComponentParameter(32, "Property", "Modele");
                columns.AddComponentParameter(33, "Title", "Modèle");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(35);
                columns.AddComponentParameter(36, "Property", "Immatriculation");
                columns.AddComponentParameter(37, "Title", "Immatriculation");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(39);
                columns.AddComponentParameter(40, "Property", "Proprietaire");
                columns.AddComponentParameter(41, "Title", "Propriétaire");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(43);
                columns.AddComponentParameter(44, "Property", "Statut");
                columns.AddComponentParameter(45, "Title", "Statut");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(47);
                columns.AddComponentParameter(48, "Property", "Kilometrage");
                columns.AddComponentParameter(49, "Title", "Kilométrage");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(51);
                columns.AddComponentParameter(52, "Property", "ConsoMoy");
                columns.AddComponentParameter(53, "Title", "Conso Moy (L/100Km)");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(55);
                columns.AddComponentParameter(56, "Property", "CoutActions");
                columns.AddComponentParameter(57, "Title", "Coût actions (€)");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(59);
                columns.AddComponentParameter(60, "Property", "NbJourLocation");
                columns.AddComponentParameter(61, "Title", "Jours location");
                columns.CloseComponent();
                columns.OpenComponent<RadzenDataGridColumn<TableauVehiculeDataItem>>(63);
                columns.AddComponentParameter(64, "Property", "CoutLocations");
                columns.AddComponentParameter(65, "Title", "Coût location (€)");
                columns.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        [Parameter]
        public string? Title { get; set; }

        [Parameter]
        public IKpiCarLossFilter Filter { get; set; }

        /// <summary>
        /// Backing field for RowSelected; the getter creates an empty list on first read, so the
        /// grid's Value is never null.
        /// </summary>
        private IList<TableauVehiculeDataItem>? _rowSelected;
        public IList<TableauVehiculeDataItem>? RowSelected
        {
            get
            {
                if (_rowSelected is null)
                {
                    _rowSelected = new List<TableauVehiculeDataItem>();
                }
                return _rowSelected;
            }
            set
            {
                // The handler is removed before VehiculeIds is written and added back after it.
                _rowSelected = value;
                onchangeFilter?.RemoveOnchangeEvent(_onchange);
                // VehiculeIds becomes a deferred projection over the selected list, one VehiculeId
                // per selected row; selecting nothing gives an empty sequence.
                Filter.VehiculeIds = _rowSelected.Select(t => t.VehiculeId);
                onchangeFilter?.AddOnchangeEvent(_onchange);
            }
        }

        /// <summary>
        /// Evaluated on each access; it is null when the filter does not implement IOnChangeProxy,
        /// and then every subscription call here is skipped.
        /// </summary>
        private IOnChangeProxy onchangeFilter => Filter as IOnChangeProxy;

        /// <summary>
        /// A single stored delegate lets the setter and Dispose pass the exact instance that was
        /// added.
        /// </summary>
        private System.Action _onchange;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            _onchange = () => 
            {
                // Update is started but not awaited, because the event expects a plain Action.
                Update();
            };

            if (onchangeFilter != null)
            {
                onchangeFilter.AddOnchangeEvent(_onchange);
            }

            _loading = false;
            await Update();
        }

        public void Dispose() => onchangeFilter?.RemoveOnchangeEvent(_onchange);

        [Inject]
        KpiDataWebService<TableauVehiculeData, IKpiCarLossFilter> kpiDataWebService { get; set; }

        /// <summary>
        /// Starts as an empty instance so BuildRenderTree can read Items and Items.Count before the
        /// first load finishes.
        /// </summary>
        public TableauVehiculeData KpiData { get; internal set; } = new TableauVehiculeData();

        /// <summary>
        /// Starts true so the grid's first render shows loading.
        /// </summary>
        private bool _loading = true;
        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        public async virtual Task Update() 
        {
            // If reload 1 is still waiting when reload 2 starts, _reloads becomes 2, reload 1 then
            // returns at the check below, and the grid stays loading until reload 2 stores its
            // data.
            int reload = ++_reloads;
            _loading = true;
            StateHasChanged();
            // The short delay yields, so the loading render can happen before the web call starts.
            await Task.Delay(1);
            var kpiData = await kpiDataWebService.GetKpiData(Filter, false);
            if (reload != _reloads) return;
            KpiData = kpiData;
            _loading = false;
            StateHasChanged();
            await Task.Delay(1);
        }
    }
}
