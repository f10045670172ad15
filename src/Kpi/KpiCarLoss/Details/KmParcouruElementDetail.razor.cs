/*
 * Shows a paged, sortable grid of per-vehicle kilometre rows for a KPI detail view, built in code
 * instead of Razor markup. When the component is visible, BuildRenderTree binds the base class's
 * FilteredData to a Radzen data grid with eight columns, showing the tick-based Date as month and
 * year and both kilometre values with two decimals. Filter narrows a row set to the rows whose
 * Date ticks equal a given DateTime, and keeps every row when no usable date is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details;

/// <summary>
/// Only the second type argument, the detail row type, is used in this class.
/// </summary>
public class KmParcouruElementDetail : AKpiDetails<KmParcouruDataItem, KmParcouruDetailDataItem>
{
    [Parameter]
    public override IEnumerable<KmParcouruDetailDataItem> Data { get; set; }

    [Parameter]
    public override bool Visible { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When hidden, nothing is added to the render tree, so the grid is not rendered at all.
        if (!Visible)
        {
            return;
        }

        // Sequence numbers are fixed per source position so Blazor's diff can match frames between
        // renders; gaps such as 23 are harmless, but a number must not change or move to a
        // different call.
        builder.OpenComponent<RadzenDataGrid<KmParcouruDetailDataItem>>(0);
        builder.AddComponentParameter(1, "Data", FilteredData);
        builder.AddComponentParameter(2, "AllowFiltering", false);
        builder.AddComponentParameter(3, "class", "main-table");
        builder.AddComponentParameter(4, "Style", "height: 100%;");
        builder.AddComponentParameter(5, "AllowSorting", true);
        builder.AddComponentParameter(6, "FilterMode", FilterMode.Simple);
        builder.AddComponentParameter(7, "AllowPaging", true);
        // A null FilteredData shows the loading indicator with a count of zero, while an empty
        // sequence shows EmptyText instead; Count() enumerates the sequence, so a deferred query
        // runs its predicate again here.
        builder.AddComponentParameter(8, "IsLoading", FilteredData == null);
        builder.AddComponentParameter(9, "Count", FilteredData?.Count() ?? 0);
        builder.AddComponentParameter(10, "PageSizeOptions", new[] { 5, 10, 20, 30, 40, 50 });
        builder.AddComponentParameter(11, "PagerHorizontalAlign", HorizontalAlign.Left);
        builder.AddComponentParameter(12, "ShowPagingSummary", true);
        builder.AddComponentParameter(13, "PageSizeText", "Données par page");
        // In the summary format, {0} is the current page, {1} the page count and {2} the total row
        // count.
        builder.AddComponentParameter(14, "PagingSummaryFormat", "Page {0} sur {1} (Total : {2} données)");
        builder.AddComponentParameter(15, "EmptyText", "Aucune donnée");
        builder.AddAttribute(16, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(17);
            columns.AddComponentParameter(18, "Property", "Date");
            columns.AddComponentParameter(19, "Title", "Date");
            // Date holds ticks, so sorting on this property orders rows chronologically, and this
            // ascending order is the grid's initial sort.
            columns.AddComponentParameter(20, "SortOrder", SortOrder.Ascending);
            // The template only changes display: any tick value inside a month renders as that
            // month's name and year in the current culture, so rows from the same month look alike
            // but keep their own sort position.
            columns.AddAttribute(21, "Template", (RenderFragment<KmParcouruDetailDataItem>)(item => cell =>
                cell.AddContent(22, new DateTime(item.Date).ToString("MMMM yyyy"))));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(24);
            columns.AddComponentParameter(25, "Property", "Categorie");
            columns.AddComponentParameter(26, "Title", "Catégorie");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(28);
            columns.AddComponentParameter(29, "Property", "Marque");
            columns.AddComponentParameter(30, "Title", "Marque");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(32);
            columns.AddComponentParameter(33, "Property", "Modele");
            columns.AddComponentParameter(34, "Title", "Modèle");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(36);
            columns.AddComponentParameter(37, "Property", "Immatriculation");
            columns.AddComponentParameter(38, "Title", "Immatriculation");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(40);
            columns.AddComponentParameter(41, "Property", "CalrivikLoueur");
            columns.AddComponentParameter(42, "Title", "Propriétaire");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(44);
            columns.AddComponentParameter(45, "Property", "ValeurKmTotal");
            columns.AddComponentParameter(46, "Title", "Kilométrage");
            // F2 gives exactly two decimals, e.g. 1234.5 becomes 1234.50 with the current
            // culture's separator; sorting still uses the raw numeric value.
            columns.AddAttribute(47, "Template", (RenderFragment<KmParcouruDetailDataItem>)(item => cell =>
                cell.AddContent(48, item.ValeurKmTotal.ToString("F2"))));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<KmParcouruDetailDataItem>>(50);
            columns.AddComponentParameter(51, "Property", "ValeurKmTotalAnneePrece");
            columns.AddComponentParameter(52, "Title", "Kilométrage année précédente");
            columns.AddAttribute(53, "Template", (RenderFragment<KmParcouruDetailDataItem>)(item => cell =>
                cell.AddContent(54, item.ValeurKmTotalAnneePrece.ToString("F2"))));
            columns.CloseComponent();
        }));
        builder.CloseComponent();
    }

    public override IEnumerable<KmParcouruDetailDataItem> Filter(IEnumerable<KmParcouruDetailDataItem> data, object filter)
    {
        // Any filter that is not a boxed DateTime, including null, yields null here, and then
        // every row is kept.
        DateTime? dateFilter = filter as DateTime?;

        // Null data returns null, which the grid treats as loading; otherwise the query is
        // deferred and its predicate runs on each enumeration.
        return data?.Where(t =>
        {
            // A row is dropped only when a real date is given (not null and not DateTime.MinValue,
            // which acts as "no filter") and its ticks differ; the match is exact to the tick, so
            // a filter at midnight misses a row stored with a later time that day.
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
