/*
 * Exposes a detail row list, with Data and Visible set by a parent as Razor parameters, and
 * overrides the base class's Filter to narrow those rows.
 */
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details
{
    public partial class CompositionDuParcElementDetail : AKpiDetails<CompositionDuParcDataItem, CompositionDuParcDetailDataItem>
    {
        [Parameter]
        public override IEnumerable<CompositionDuParcDetailDataItem>? Data { get; set; }

        [Parameter]
        public override bool Visible { get; set; }

        public override IEnumerable<CompositionDuParcDetailDataItem>? Filter(IEnumerable<CompositionDuParcDetailDataItem> data, object filter)
        {
            var stringFilter = filter as string;
            if (data == null)
            {
                return null;
            }
            // A null, whitespace or non-string filter keeps every row. Otherwise only rows whose
            // CalrivikLoueur equals the string exactly are kept.
            return data.Where(t => string.IsNullOrWhiteSpace(stringFilter) || t.CalrivikLoueur == stringFilter);
        }
    }
}
