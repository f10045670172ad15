/*
 * Wraps five KPI note elements for purchase evaluation behind one component so that a caller can
 * refresh them all together. On initialisation it takes the user's rights from the cascading
 * value. It asks the login service for the connection status only when no value is cascaded. The
 * private element properties start null and are read only by Update, which passes the reload on to
 * each element that has been set.
 */
using Dravotra.Reports.Commons.Models;
using Dravotra.Reports.Commons.Models.Filters.KpiAchatEvaluation;
using Dravotra.Reports.Lib.Kpi;
using Dravotra.Reports.Lib.Kpi.KpiCarLoss;
using Dravotra.Reports.Lib.WebServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Dravotra.Reports.Lib.Kpi.KpiAchatEvaluation
{
    public partial class KpiAchatEvaluationBuilder : ComponentBase
    {
        #region Properties

        [Inject] private LoginWebService _loginWebService { get; set; }

        [Inject] FavoriWebService FavoriWebService { get; set; }

        /// <summary>
        ///     cascading parameter
        /// </summary>
        [CascadingParameter(Name = nameof(UserRight))] public UserRight UserRight { get; set; }

        [Parameter]
        public string TypeFullName { get; set; }

        /// <summary>
        ///     Filter
        /// </summary>
        [Parameter]
        public IKpiAchatEvaluationFilter Filter { get; set; }

        /// <summary>
        ///     Name
        /// </summary>
        [Parameter]
        public string Name { get; set; }

        /// <summary>
        ///     Need to show ?
        /// </summary>
        [Parameter]
        public bool ShowLegend { get; set; }

        /// <summary>
        ///     Base URI
        /// </summary>
        [Parameter]
        public string BaseUri { get; set; }

        #endregion

        #region Private Properties

        private NoteGlobaleElement NoteGlobale { get; set; }
        private NotePratiquesCommercialesElement NotePratiquesCommerciales { get; set; }
        private NoteSecuriteElement NoteSecurite { get; set; }
        private NoteEnvironnementElement NoteEnvironnement { get; set; }
        private NoteQualiteOperationsElement NoteQualiteOperations { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // A cascaded UserRight takes priority, so the service request is made only when the
            // parent supplies none.
            if (UserRight == null)
                UserRight = await _loginWebService.GetConnexionStatus();
        }

        /// <summary>
        ///     Force the reloading of data
        /// </summary>
        public virtual void Update()
        {
            // Each element's reload is started without being awaited, so this method returns
            // before any data arrives. The null-conditional calls skip any element that has not
            // been set yet.
            NoteGlobale?.Update();
            NotePratiquesCommerciales?.Update();
            NoteSecurite?.Update();
            NoteEnvironnement?.Update();
            NoteQualiteOperations?.Update();
        }

        #endregion
    }
}
