/*
 * Shows the detail rows given through Data in a paged, sortable Radzen grid, reading FilteredData
 * inherited from AKpiDetails. Filter supplies the narrowing rule by Age. Nothing is rendered while
 * Visible is false, and a null FilteredData is shown as loading with a count of 0.
 */
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

public class VetusteDuParcElementDetail : AKpiDetails<VetusteDuParcDataItem, VetusteDuParcDetailDataItem>
{
    public override IEnumerable<VetusteDuParcDetailDataItem> Data { get; set; }
    
    public override bool Visible { get; set; }

    /// <summary>
    /// The filter is cast to string with `as`, so null, blank text or any non-string object keeps
    /// all rows. Example: filter "5" keeps only rows whose Age equals "5" exactly. Null data
    /// returns null, which the grid treats as loading.
    /// </summary>
    public override IEnumerable<VetusteDuParcDetailDataItem> Filter(IEnumerable<VetusteDuParcDetailDataItem> data, object filter)
    {
        var stringFilter = filter as string;

        if (data == null) return null;

        // The predicate is deferred and runs again on each enumeration, once for Count() and once
        // for the grid.
        return data.Where(d => string.IsNullOrWhiteSpace(stringFilter) || d.Age == stringFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While hidden, the component emits no markup.
        if (!Visible) return;

        builder.OpenComponent<RadzenDataGrid<VetusteDuParcDetailDataItem>>(0);
        builder.AddAttribute(1, "Data", FilteredData);
        builder.AddAttribute(2, "AllowFiltering", false);
        builder.AddAttribute(3, "class", "main-table");
        builder.AddAttribute(4, "Style", "height: 100%;");
        builder.AddAttribute(5, "AllowSorting", true);
        builder.AddAttribute(6, "FilterMode", FilterMode.Simple);
        builder.AddAttribute(7, "AllowPaging", true);
        builder.AddAttribute(8, "IsLoading", FilteredData == null);
        // Count() enumerates the full filtered sequence to give the pager its total.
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
        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(17);
        builder.AddAttribute(18, "Property", "Age");
        builder.AddAttribute(19, "Title", "Age");
        // The grid starts sorted ascending on Age as text, so for example "10" sorts before "9".
        builder.AddAttribute(20, "SortOrder", SortOrder.Ascending);
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(22);
        builder.AddAttribute(23, "Property", "Categorie");
        builder.AddAttribute(24, "Title", "Catégorie");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(26);
        builder.AddAttribute(27, "Property", "Marque");
        builder.AddAttribute(28, "Title", "Marque");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(30);
        builder.AddAttribute(31, "Property", "Modele");
        builder.AddAttribute(32, "Title", "Modèle");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(34);
        builder.AddAttribute(35, "Property", "Immatriculation");
        builder.AddAttribute(36, "Title", "Immatriculation");
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<VetusteDuParcDetailDataItem>>(38);
        // The CalrivikLoueur value is shown under the heading Propriétaire.
        builder.AddAttribute(39, "Property", "CalrivikLoueur");
        builder.AddAttribute(40, "Title", "Propriétaire");
        builder.CloseComponent();
    }
}
