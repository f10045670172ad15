/*
 * Blazor detail component that takes its items and visibility as parameters and narrows the items
 * to a single date through Filter.
 */
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiCarLoss;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss.Details
{
    public partial class ConsoMoyElementDetail : AKpiDetails<ConsoMoyDataItem, ConsoMoyDetailDataItem>
    {
        [Parameter]
        public override IEnumerable<ConsoMoyDetailDataItem> Data { get; set; }

        [Parameter]
        public override bool Visible { get; set; }

        public override IEnumerable<ConsoMoyDetailDataItem> Filter(IEnumerable<ConsoMoyDetailDataItem> data, object filter)
        {
            // A filter that is not a DateTime becomes null, so every item is kept; null data
            // returns null.
            var dateFilter = filter as DateTime?;
            return data?.Where(t =>
                {
                    if (dateFilter != null && dateFilter != DateTime.MinValue)
                    {
                        // Only items whose Date equals the filter's exact tick count pass, so a
                        // different time of day on the same date does not match.
                        return t.Date == dateFilter?.Ticks;
                    }
                    return true;
                }
            );
        }
    }
}
