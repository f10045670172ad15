/*
 * Shows the detail rows given through Data in a paged, sortable Radzen grid, reading FilteredData
 * inherited from AKpiDetails. Filter supplies the narrowing rule by TypeMotorisation. Nothing is
 * rendered while Visible is false, and a null FilteredData shows as loading with a count of 0.
 */
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

public class TypologieDuParcElementDetail : AKpiDetails<TypologieDuParcDataItem, TypologieDuParcDetailDataItem>
{
    [Parameter]
    public override IEnumerable<TypologieDuParcDetailDataItem> Data { get; set; }

    [Parameter]
    public override bool Visible { get; set; }

    /// <summary>
    /// The filter is read as a string. A non-string object becomes null through `as`, so it keeps
    /// every row, just as null or blank text does. Example: "Diesel" keeps only rows whose
    /// TypeMotorisation is exactly "Diesel", using case-sensitive equality. Null data yields null
    /// rather than an empty sequence.
    /// </summary>
    public override IEnumerable<TypologieDuParcDetailDataItem> Filter(IEnumerable<TypologieDuParcDetailDataItem> data, object filter)
    {
        var stringFilter = filter as string;

        if (data == null) return null;

        // Where is lazy. The grid and the Count() call each re-run the predicate when they
        // enumerate.
        return data.Where(t => string.IsNullOrWhiteSpace(stringFilter) || t.TypeMotorisation == stringFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning early leaves the render tree empty, so a hidden detail adds no markup at all.
        if (!Visible) return;

        builder.OpenComponent<RadzenDataGrid<TypologieDuParcDetailDataItem>>(0);
        builder.AddAttribute(1, "Data", FilteredData);
        builder.AddAttribute(2, "AllowFiltering", false);
        builder.AddAttribute(3, "class", "main-table");
        builder.AddAttribute(4, "Style", "height: 100%;");
        builder.AddAttribute(5, "AllowSorting", true);
        builder.AddAttribute(6, "FilterMode", FilterMode.Simple);
        builder.AddAttribute(7, "AllowPaging", true);
        builder.AddAttribute(8, "IsLoading", FilteredData == null);
        // Count() walks the whole filtered sequence to give the grid its total for paging.
        builder.AddAttribute(9, "Count", FilteredData?.Count() ?? 0);
        builder.AddAttribute(10, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
        builder.AddAttribute(11, "PagerHorizontalAlign", HorizontalAlign.Left);
        builder.AddAttribute(12, "ShowPagingSummary", true);
        builder.AddAttribute(13, "PageSizeText", "Données par page");
        builder.AddAttribute(14, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
        builder.AddAttribute(15, "EmptyText", "Aucune donnée");
        builder.AddAttribute(16, "Columns", new RenderFragment(BuildColumns));
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(17);
        builder.AddAttribute(18, "Property", "TypeMotorisation");
        builder.AddAttribute(19, "Title", "Motorisation");
        // The grid opens sorted ascending by motorisation, and the user can re-sort through
        // AllowSorting.
        builder.AddAttribute(20, "SortOrder", SortOrder.Ascending);
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(22);
        builder.AddAttribute(23, "Property", "Categorie");
        builder.AddAttribute(24, "Title", "Catégorie");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(26);
        builder.AddAttribute(27, "Property", "Marque");
        builder.AddAttribute(28, "Title", "Marque");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(30);
        builder.AddAttribute(31, "Property", "Modele");
        builder.AddAttribute(32, "Title", "Modèle");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(34);
        builder.AddAttribute(35, "Property", "Immatriculation");
        builder.AddAttribute(36, "Title", "Immatriculation");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<TypologieDuParcDetailDataItem>>(38);
        // The CalrivikLoueur value is shown under the heading Propriétaire.
        builder.AddAttribute(39, "Property", "CalrivikLoueur");
        builder.AddAttribute(40, "Title", "Propriétaire");
        builder.CloseComponent();
    }
}
