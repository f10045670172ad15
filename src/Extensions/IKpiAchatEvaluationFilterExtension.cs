/*
 * Builds a one-line summary of a purchase evaluation filter by adding a "label: value" part for
 * each criterion that is set and joining the parts with ", ". List criteria show only how many
 * entries are selected, not the entries themselves. A criterion that is unset adds nothing, so a
 * filter with nothing set yields an empty string.
 */
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravotra.Reports.Lib.Extensions
{
    public static class IKpiAchatEvaluationFilterExtension
    {
        public static string GetDescription(this IKpiAchatEvaluationFilter filter)
        {
            List<string> res = new List<string>();

            // Null and empty lists are both skipped, so a count of 0 is never shown; Count() walks
            // the sequence again to get the number.
            if (filter.TypesFournisseurs != null && filter.TypesFournisseurs.Any())
            {
                res.Add($"Type: {filter.TypesFournisseurs.Count()} sélectionné(s)");
            }
            if (filter.Fournisseurs != null && filter.Fournisseurs.Any())
            {
                res.Add($"Founisseurs: {filter.Fournisseurs.Count()} sélectionné(s)");
            }
            if (filter.Evaluateurs != null && filter.Evaluateurs.Any())
            {
                res.Add($"Evaluateurs: {filter.Evaluateurs.Count()} sélectionné(s)");
            }
            if (filter.Note != null)
            {
                res.Add($"Note ≤: {filter.Note}");
            }
            if (filter.NotesCritique != null && filter.NotesCritique.Any())
            {
                res.Add($"Note critique sur: {filter.NotesCritique.Count()} sélectionné(s)");
            }
            if (filter.Agence != null)
            {
                res.Add("Agence: " + filter.Agence);
            }
            if(filter.MoisDebut != null)
            {
                // Formatted with the custom pattern MMMM - yyyy under the current culture.
                res.Add($"Debut: {filter.MoisDebut:MMMM - yyyy}");
            }
            if(filter.MoisFin != null)
            {
                res.Add($"Fin: {filter.MoisFin:MMMM - yyyy}");
            }

            // Parts keep the order of the checks above; for example three supplier types and a
            // Note of 4 give "Type: 3 sélectionné(s), Note ≤: 4".
            return string.Join(", ", res);
        }
    }
}
