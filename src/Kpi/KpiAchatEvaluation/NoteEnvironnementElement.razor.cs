/*
 * Shows the environment score of a purchase evaluation as a compact chart, with its data fetched
 * from a KPI web service for the current filter. On initialisation it subscribes to the filter's
 * change event when the filter supports one, applies the legend setting to the chart options and
 * loads once. After that, each filter change calls Update again. Dispose removes the same handler,
 * and a reload counter stops an older, slower answer from overwriting a newer one.
 */
using ApexCharts;
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Commons.Models.KpiDatas;
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using com.evrivo.lib.proxy;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using System;
using System.Linq;
using System.Threading.Tasks;
using static Dravotra.Reports.Lib.Helpers.ApexChartOptionShowDetailsExtension;

namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation
{
    public partial class NoteEnvironnementElement : ComponentBase, IKpiAchatEvaluationElement<NoteEnvironnementData>, IDisposable
    {
        #region Properties

        [Inject] private KpiDataWebService<NoteEnvironnementData, IKpiAchatEvaluationFilter> kpiDataWebService { get; set; }

        /// <inheritdoc cref="IKpiElement.ShowLegend" />
        [Parameter]
        public bool ShowLegend { get; set; }

        /// <inheritdoc cref="IKpiElement.Title" />
        [Parameter]
        public string Title { get; set; }

        /// <inheritdoc cref="IKpiElement.Filter" />
        [Parameter] public IKpiAchatEvaluationFilter Filter { get; set; }

        #endregion

        #region Public properties

        public NoteEnvironnementData KpiData { get; internal set; }
        private ApexChartOptions<PieDataItem> options = new ApexChartOptions<PieDataItem>
        {
            Legend = new Legend() { Show = false },
            Chart = new Chart
            {
                Width = "100%",
                Height = "100%",
                Sparkline = new ChartSparkline
                {
                    Enabled = true
                }
            }
        };

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            (Filter as IOnChangeProxy)?.AddOnchangeEvent(_onchange = () => { Update(); });
            options.ShowDetails(ShowLegend);
            await Update();
        }

        private Action _onchange;

        public void Dispose() => (Filter as IOnChangeProxy)?.RemoveOnchangeEvent(_onchange);

        // Counts the reloads started, so that only the latest one shows its answer.
        private int _reloads;

        /// <inheritdoc />
        public virtual async Task Update()
        {
            int reload = ++_reloads;
            // Clearing the data and rendering before the request blanks the chart while the reload
            // runs. The one-millisecond delay yields so that this render can happen.
            KpiData = null;
            StateHasChanged();
            await Task.Delay(1);
            var kpiData = await kpiDataWebService.GetKpiData(Filter, ShowLegend);
            // Example: a filter change starts reload 2 while reload 1 is still pending, so
            // _reloads becomes 2. When reload 1's answer arrives, 1 != 2 and that answer is
            // dropped.
            if (reload != _reloads) return;
            KpiData = kpiData;
            // Slice colours are taken from the data's pie items in their order, so each colour
            // lines up with its value.
            options.Colors = KpiData.GetPieDataItems().Select(d => d.Color).ToList();
            StateHasChanged();
            await Task.Delay(1);
        }

        /// <inheritdoc />
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            if (Title != null)
            {
                options.Subtitle = null;
            }
        }

        #endregion
    }
}
