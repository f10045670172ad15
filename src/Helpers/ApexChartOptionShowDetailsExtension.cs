/*
 * Switches chart options between a detailed view, with legend and axis labels, and a compact view
 * where these are hidden and sparkline mode is on.
 */
using ApexCharts;

namespace Dravotra.Reports.Lib.Helpers
{
    public static class ApexChartOptionShowDetailsExtension
    {
        public static void ShowDetails<T>(this ApexChartOptions<T> options, bool showDetails = true) where T : class
        {
            options.Legend.Show = showDetails;
            options.Chart.Sparkline.Enabled = !showDetails;

            foreach (var item in options?.Yaxis ?? new())
            {
                item.Show = showDetails;
                item.Labels.Show = showDetails;
            }
            if (options.Xaxis != null)
                options.Xaxis.Labels.Show = showDetails;
        }
    }
}
