/*
 * Sends a KPI filter to the description builder for its runtime type and throws
 * NotImplementedException for any other type.
 */
using System;
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;

namespace Dravotra.Reports.Lib.Extensions
{
    public static class IKpiFilterExtension
    {
        public static string GetDescription(this IKpiFilter filter)
        {
            if(filter is IKpiCarLossFilter carLossFilter)
            {
                // The typed variable makes this call bind to the car loss overload rather than
                // back to this method.
                return carLossFilter.GetDescription();
            }
            if(filter is IKpiAchatEvaluationFilter achatEvaluationFilter)
            {
                return achatEvaluationFilter.GetDescription();
            }

            throw new NotImplementedException();
        }
    }
}
