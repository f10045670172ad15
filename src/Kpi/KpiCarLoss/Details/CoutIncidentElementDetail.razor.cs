/*
 * Renders a paged, sortable Radzen data grid of incident cost detail rows while visible, showing
 * the responsible and non-responsible costs as two-decimal text, and narrows the rows by their
 * Description. Data and Visible arrive as component parameters, and the grid is bound to the
 * inherited FilteredData rather than to Data. Filter chooses rows by matching the filter string
 * against two fixed Description values and otherwise passes the data through unchanged.
 */
using System.Linq;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details
{
    public class CoutIncidentElementDetail : AKpiDetails<CoutIncidentDataItem, CoutIncidentDetailDataItem>
    {
        [Parameter]
        public override System.Collections.Generic.IEnumerable<CoutIncidentDetailDataItem> Data { get; set; }

        [Parameter]
        public override bool Visible { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // When hidden, no grid is emitted at all, so showing the component again creates a
            // fresh grid.
            if (!Visible)
            {
                return;
            }

            // Sequence numbers must stay unique literals that do not change between renders,
            // because Blazor diffs by them; gaps are allowed.
            builder.OpenComponent<RadzenDataGrid<CoutIncidentDetailDataItem>>(0);
            builder.AddComponentParameter(1, "Data", FilteredData);
            builder.AddComponentParameter(2, "AllowFiltering", false);
            builder.AddComponentParameter(3, "class", "main-table");
            builder.AddComponentParameter(4, "Style", "height: 100%;");
            builder.AddComponentParameter(5, "AllowSorting", true);
            builder.AddComponentParameter(6, "FilterMode", FilterMode.Simple);
            builder.AddComponentParameter(7, "AllowPaging", true);
            // Null FilteredData means loading and a Count of 0; an empty sequence instead shows
            // "Aucune donnée".
            builder.AddComponentParameter(8, "IsLoading", FilteredData == null);
            // Count() enumerates the full sequence, which re-runs the Where in Filter's deferred
            // result.
            builder.AddComponentParameter(9, "Count", FilteredData?.Count() ?? 0);
            builder.AddComponentParameter(10, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
            builder.AddComponentParameter(11, "PagerHorizontalAlign", HorizontalAlign.Left);
            builder.AddComponentParameter(12, "ShowPagingSummary", true);
            builder.AddComponentParameter(13, "PageSizeText", "Données par page");
            builder.AddComponentParameter(14, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
            builder.AddComponentParameter(15, "EmptyText", "Aucune donnée");
            builder.AddAttribute(16, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(17);
                // Property names are plain strings, so they must match CoutIncidentDetailDataItem
                // members exactly. Description is the only column with an initial sort, ascending.
                columns.AddComponentParameter(18, "Property", "Description");
                columns.AddComponentParameter(19, "Title", "Description");
                columns.AddComponentParameter(20, "SortOrder", SortOrder.Ascending);
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(22);
                columns.AddComponentParameter(23, "Property", "Categorie");
                columns.AddComponentParameter(24, "Title", "Catégorie");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(26);
                columns.AddComponentParameter(27, "Property", "Marque");
                columns.AddComponentParameter(28, "Title", "Marque");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(30);
                columns.AddComponentParameter(31, "Property", "Modele");
                columns.AddComponentParameter(32, "Title", "Modèle");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(34);
                columns.AddComponentParameter(35, "Property", "Immatriculation");
                columns.AddComponentParameter(36, "Title", "Immatriculation");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(38);
                columns.AddComponentParameter(39, "Property", "CalrivikLoueur");
                columns.AddComponentParameter(40, "Title", "Propriétaire");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(42);
                // No Property is bound for the cost columns, so their cell text comes solely from
                // the Template below.
                columns.AddComponentParameter(43, "Title", "Coût responsable (€)");
                columns.AddAttribute(44, "Template", (RenderFragment<CoutIncidentDetailDataItem>)(item => cell =>
                {
                    // F2 gives two decimals in the current culture, so 1234.5 shows as 1234.50, or
                    // 1234,50 under a French culture; no currency symbol is added, and the unit
                    // appears only in the column title.
                    cell.AddContent(45, item.CoutResponsable.ToString("F2"));
                }));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<CoutIncidentDetailDataItem>>(47);
                columns.AddComponentParameter(48, "Title", "Coût non responsable (€)");
                columns.AddAttribute(49, "Template", (RenderFragment<CoutIncidentDetailDataItem>)(item => cell =>
                {
                    // Same two-decimal formatting as the responsible cost, applied to
                    // CoutNonResponsable.
                    cell.AddContent(50, item.CoutNonResponsable.ToString("F2"));
                }));
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Two exact filter strings each keep the rows whose Description equals that same string,
        /// compared case-sensitively. Any other value, including null, an empty string, a
        /// non-string object, or a different spelling or casing, returns data unchanged. The
        /// caller's value must therefore match the literals below character for character. Null
        /// data stays null, and the result is a deferred query.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<CoutIncidentDetailDataItem>? Filter(System.Collections.Generic.IEnumerable<CoutIncidentDetailDataItem>? data, object filter)
        {
            return (filter as string) switch
            {
                "Responsable" => data?.Where(d => d.Description == "Responsable"),
                "Non resposable" => data?.Where(d => d.Description == "Non resposable"),
                _ => data,
            };
        }
    }
}
