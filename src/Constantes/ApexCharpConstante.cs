/*
 * Holds one shared French locale for ApexCharts charts, with full and abbreviated month and day
 * names and a default toolbar, so every chart can use the same localization.
 */
using ApexCharts;
using System.Collections.Generic;

namespace Dravotra.Reports.Lib.Constantes
{
    public static class ApexCharpConstante
    {
        /// <summary>
        /// The month lists run January to December, and both day lists start on Sunday, so an index
        /// into them follows that order.
        /// </summary>
        public static ChartLocale ChartLocale = new ChartLocale
        {
            Name = "fr",
            Options = new LocaleOptions
            {
                Months = new List<string> { "Janvier", "Février", "Mars", "Avril", "Mai", "Juin", "Juillet", "Août", "Septembre", "Octobre", "Novembre", "Décembre" },
                ShortMonths = new List<string> { "Jan", "Fév", "Mar", "Avr", "Mai", "Jui", "Juil", "Aoû", "Sep", "Oct", "Nov", "Déc" },
                Days = new List<string> { "Dimanche", "Lundi", "Mardi", "Mercredi", "Jeudi", "Vendredi", "Samedi" },
                ShortDays = new List<string> { "Dim", "Lun", "Mar", "Mer", "Jeu", "Ven", "Sam" },
                Toolbar = new LocaleToolbar(),
            }

        };
    }
}
