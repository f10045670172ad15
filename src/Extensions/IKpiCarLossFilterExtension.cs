/*
 * Builds a one-line summary of a car loss filter by adding a "label: value" part for each
 * criterion that is set and joining the parts with ", ". Single values are printed through their
 * string form. The vehicle and driver id lists are shown only as a count. With nothing set, the
 * result is an empty string.
 */
using Dravotra.Reports.Commons.Models.Filters;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravotra.Reports.Lib.Extensions
{
    public static class IKpiCarLossFilterExtension
    {
        public static string GetDescription(this IKpiCarLossFilter filter)
        {
            List<string> res = new List<string>();

            if (filter.Motorisation != null)
            {
                res.Add("Motorisation: " + filter.Motorisation);
            }
            if (filter.Categorie != null)
            {
                res.Add("Catégorie: " + filter.Categorie);
            }
            if (filter.Loueur != null)
            {
                res.Add("Calrivik/loueurs: " + filter.Loueur);
            }
            if (filter.ServiceChauffeur != null)
            {
                res.Add("Service: " + filter.ServiceChauffeur);
            }
            // Skipped when the list is null or empty, so zero selected ids never appears as "0
            // sélectionné(s)".
            if (filter.VehiculeIds != null && filter.VehiculeIds.Any())
            {
                res.Add($"Véhicules: {filter.VehiculeIds.Count()} sélectionné(s)");
            }
            if (filter.ChauffeurIds != null && filter.ChauffeurIds.Any())
            {
                res.Add($"Chauffeurs: {filter.ChauffeurIds.Count()} sélectionné(s)");
            }
            if (filter.Agence != null)
            {
                res.Add("Agence: " + filter.Agence);
            }
            if(filter.MoisDebut != null)
            {
                res.Add($"Debut: {filter.MoisDebut:MMMM - yyyy}");
            }
            if(filter.MoisFin != null)
            {
                res.Add($"Fin: {filter.MoisFin:MMMM - yyyy}");
            }

            // Parts appear in the order of the checks above, whatever order the criteria were set
            // in.
            return string.Join(", ", res);
        }
    }
}
