/*
 * Shows a paged, sortable grid of per-vehicle CO2 emission rows for a KPI detail view, built in
 * code instead of Razor markup. When visible, BuildRenderTree binds the base class's FilteredData
 * to a Radzen data grid with seven columns, showing the tick-based Date as month and year and both
 * emission values with two decimals. Filter keeps the rows whose Date ticks equal a given
 * DateTime, or all rows when no usable date is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

/// <summary>
/// Only the detail row type argument is used in this class.
/// </summary>
public class RejetCo2ElementDetail : AKpiDetails<RejetCO2DataItem, RejetCO2DetailDataItem>
{
    [Parameter]
    public override IEnumerable<RejetCO2DetailDataItem> Data { get; set; }

    [Parameter]
    public override bool Visible { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden component adds no frames, so no grid is rendered.
        if (!Visible)
        {
            return;
        }

        // Sequence numbers must stay constant per call site for render diffing; gaps between them
        // do not matter.
        builder.OpenComponent<RadzenDataGrid<RejetCO2DetailDataItem>>(0);
        builder.AddComponentParameter(1, "Data", FilteredData);
        builder.AddComponentParameter(2, "AllowFiltering", false);
        builder.AddComponentParameter(3, "class", "main-table");
        builder.AddComponentParameter(4, "Style", "height: 100%;");
        builder.AddComponentParameter(5, "AllowSorting", true);
        builder.AddComponentParameter(6, "FilterMode", FilterMode.Simple);
        builder.AddComponentParameter(7, "AllowPaging", true);
        // Null FilteredData means loading and a count of zero; an empty sequence shows EmptyText,
        // and Count() runs a deferred query once more.
        builder.AddComponentParameter(8, "IsLoading", FilteredData == null);
        builder.AddComponentParameter(9, "Count", FilteredData?.Count() ?? 0);
        builder.AddComponentParameter(10, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
        builder.AddComponentParameter(11, "PagerHorizontalAlign", HorizontalAlign.Left);
        builder.AddComponentParameter(12, "ShowPagingSummary", true);
        builder.AddComponentParameter(13, "PageSizeText", "Données par page");
        // The placeholders are current page, page count and total row count.
        builder.AddComponentParameter(14, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
        builder.AddComponentParameter(15, "EmptyText", "Aucune donnée");
        builder.AddAttribute(16, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(17);
            columns.AddComponentParameter(18, "Property", "Date");
            columns.AddComponentParameter(19, "Title", "Date");
            // Date is stored as ticks, so the initial ascending sort on this property is
            // chronological.
            columns.AddComponentParameter(20, "SortOrder", SortOrder.Ascending);
            // Display only: every tick value within one month prints as the month name and year in
            // the current culture, while sorting keeps using the full tick value.
            columns.AddAttribute(21, "Template", (RenderFragment<RejetCO2DetailDataItem>)(item => cell =>
                cell.AddContent(22, new DateTime(item.Date).ToString("MMMM yyyy"))));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(24);
            columns.AddComponentParameter(25, "Property", "Categorie");
            columns.AddComponentParameter(26, "Title", "Catégorie");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(28);
            columns.AddComponentParameter(29, "Property", "Marque");
            columns.AddComponentParameter(30, "Title", "Marque");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(32);
            columns.AddComponentParameter(33, "Property", "Modele");
            columns.AddComponentParameter(34, "Title", "Modèle");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(36);
            columns.AddComponentParameter(37, "Property", "Immatriculation");
            columns.AddComponentParameter(38, "Title", "Immatriculation");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(40);
            columns.AddComponentParameter(41, "Property", "ValeurRejetCo2");
            columns.AddComponentParameter(42, "Title", "Rejet CO2");
            // F2 always shows two decimals, e.g. 87 becomes 87.00, using the current culture's
            // separator.
            columns.AddAttribute(43, "Template", (RenderFragment<RejetCO2DetailDataItem>)(item => cell =>
                cell.AddContent(44, item.ValeurRejetCo2.ToString("F2"))));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<RejetCO2DetailDataItem>>(46);
            columns.AddComponentParameter(47, "Property", "ValeurRejetCo2AnneePrece");
            columns.AddComponentParameter(48, "Title", "Rejet CO2 année précédente");
            columns.AddAttribute(49, "Template", (RenderFragment<RejetCO2DetailDataItem>)(item => cell =>
                cell.AddContent(50, item.ValeurRejetCo2AnneePrece.ToString("F2"))));
            columns.CloseComponent();
        }));
        builder.CloseComponent();
    }

    public override IEnumerable<RejetCO2DetailDataItem> Filter(IEnumerable<RejetCO2DetailDataItem> data, object filter)
    {
        // A non-DateTime or null filter becomes null, disabling filtering.
        DateTime? dateFilter = filter as DateTime?;

        // Null input gives null, shown by the grid as loading; the lazy Where reevaluates its
        // predicate on every enumeration.
        return data?.Where(t =>
        {
            // Rows are excluded only for a non-null date other than DateTime.MinValue whose ticks
            // differ exactly from the row's Date, so the time of day must match too.
            if (dateFilter is not null
                && dateFilter != DateTime.MinValue
                && t.Date != dateFilter?.Ticks)
            {
                return false;
            }

            return true;
        });
    }
}
