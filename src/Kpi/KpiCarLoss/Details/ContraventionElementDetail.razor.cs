/*
 * Renders a paged, sortable Radzen data grid of contravention detail rows while the component is
 * visible, and narrows those rows by contravention category. Data and Visible arrive as component
 * parameters. The grid is bound to the inherited FilteredData rather than to Data. Filter supplies
 * the narrowing rule: it keeps only rows whose CategorieContravention equals a string filter.
 */
using System.Linq;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details
{
    /// <summary>
    /// The first type argument is the summary item type and the second is the row type shown in the
    /// grid; only the row type is used in this component's own code.
    /// </summary>
    public class ContraventionElementDetail : AKpiDetails<ContraventionDataItem, ContraventionDetailDataItem>
    {
        [Parameter]
        public override System.Collections.Generic.IEnumerable<ContraventionDetailDataItem> Data { get; set; }

        [Parameter]
        public override bool Visible { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // When hidden, nothing is emitted, so the grid leaves the render tree and a new grid
            // instance is created when Visible turns true again.
            if (!Visible)
            {
                return;
            }

            // Sequence numbers are fixed literals that Blazor uses to diff renders, so they must
            // stay unique within this method and unchanged between renders; gaps such as 21 or 25
            // are allowed.
            builder.OpenComponent<RadzenDataGrid<ContraventionDetailDataItem>>(0);
            builder.AddComponentParameter(1, "Data", FilteredData);
            builder.AddComponentParameter(2, "AllowFiltering", false);
            builder.AddComponentParameter(3, "class", "main-table");
            builder.AddComponentParameter(4, "Style", "height: 100%;");
            builder.AddComponentParameter(5, "AllowSorting", true);
            builder.AddComponentParameter(6, "FilterMode", FilterMode.Simple);
            builder.AddComponentParameter(7, "AllowPaging", true);
            // A null FilteredData shows the loading indicator and gives a Count of 0, while an
            // empty sequence shows EmptyText with a Count of 0.
            builder.AddComponentParameter(8, "IsLoading", FilteredData == null);
            // Count() walks the whole sequence, so any deferred Where predicate it carries is run
            // again here.
            builder.AddComponentParameter(9, "Count", FilteredData?.Count() ?? 0);
            builder.AddComponentParameter(10, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
            builder.AddComponentParameter(11, "PagerHorizontalAlign", HorizontalAlign.Left);
            builder.AddComponentParameter(12, "ShowPagingSummary", true);
            builder.AddComponentParameter(13, "PageSizeText", "Données par page");
            builder.AddComponentParameter(14, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
            builder.AddComponentParameter(15, "EmptyText", "Aucune donnée");
            // Columns bind by property name strings, so renaming a property of
            // ContraventionDetailDataItem breaks its column without a compile error.
            builder.AddAttribute(16, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(17);
                columns.AddComponentParameter(18, "Property", "CategorieContravention");
                columns.AddComponentParameter(19, "Title", "Catégorie de contravention");
                // This is the only column with an initial sort, so rows first appear ordered by
                // contravention category, ascending.
                columns.AddComponentParameter(20, "SortOrder", SortOrder.Ascending);
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(22);
                columns.AddComponentParameter(23, "Property", "Categorie");
                columns.AddComponentParameter(24, "Title", "Catégorie");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(26);
                columns.AddComponentParameter(27, "Property", "Marque");
                columns.AddComponentParameter(28, "Title", "Marque");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(30);
                columns.AddComponentParameter(31, "Property", "Modele");
                columns.AddComponentParameter(32, "Title", "Modèle");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(34);
                columns.AddComponentParameter(35, "Property", "Immatriculation");
                columns.AddComponentParameter(36, "Title", "Immatriculation");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(38);
                columns.AddComponentParameter(39, "Property", "CalrivikLoueur");
                columns.AddComponentParameter(40, "Title", "Propriétaire");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(42);
                columns.AddComponentParameter(43, "Property", "NbPoint");
                columns.AddComponentParameter(44, "Title", "Nombre de points perdus");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ContraventionDetailDataItem>>(46);
                columns.AddComponentParameter(47, "Property", "NbContravention");
                columns.AddComponentParameter(48, "Title", "Nombre d'infractions");
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// A filter that is not a string, or that is a null, empty or whitespace string, returns
        /// every row; otherwise the match is exact and case-sensitive. For example, filter "A"
        /// keeps rows whose category is "A" but drops "a" and "A ". Null data gives null, and the
        /// result is a deferred query that is re-evaluated each time it is enumerated.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ContraventionDetailDataItem>? Filter(System.Collections.Generic.IEnumerable<ContraventionDetailDataItem>? data, object filter)
        {
            var stringFilter = filter as string;
            return data?.Where(t => string.IsNullOrWhiteSpace(stringFilter) || t.CategorieContravention == stringFilter);
        }
    }
}
