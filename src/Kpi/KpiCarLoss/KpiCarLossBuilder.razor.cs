using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;
using Com.Evrivo.Lib.WebUtils;
using Dravotra.Reports.Commons.Models.Filters.KpiCarLoss;
using Dravotra.Reports.Commons.Models;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss
{
    public class KpiCarLossBuilder : ComponentBase
    {
        /// <summary>
        /// Exactly one chart renders per pass, inside one wrapping div. The number given to each
        /// frame identifies it from one render to the next, so each value must stay fixed and
        /// unique within this method. Reusing or shifting them makes Blazor match frames wrongly
        /// when it compares renders.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2 = __builder;
            __builder2.OpenElement(0, "div");
            __builder2.AddAttribute(1, "class", "kpiCarlossBuilderItem");
            // The chart is chosen by comparing the full type name, namespace included, so a short
            // class name or a renamed or moved chart class no longer matches any branch and
            // rendering ends in the exception below.
            if (typeof(RejetCo2Element).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.RejetCo2Element>(3);
                __builder2.AddComponentParameter(4, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(5, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                // The chart receives Name as its Title parameter, so the names of the two
                // parameters differ.
                __builder2.AddComponentParameter(6, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                // The reference is captured only after the child has rendered, so until then this
                // property stays null and Update has nothing to call for this chart.
                __builder2.AddComponentReferenceCapture(7, delegate (object __value)
                {
                    RejetCo2Element = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.RejetCo2Element)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(ConsoMoyElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.ConsoMoyElement>(8);
                __builder2.AddComponentParameter(9, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(10, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(11, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(12, delegate (object __value)
                {
                    ConsoMoyElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.ConsoMoyElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(KmParcouruElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.KmParcouruElement>(13);
                __builder2.AddComponentParameter(14, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(15, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(16, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(17, delegate (object __value)
                {
                    KmParcouruElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.KmParcouruElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(CoutIncidentElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.CoutIncidentElement>(18);
                __builder2.AddComponentParameter(19, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(20, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(21, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(22, delegate (object __value)
                {
                    CoutIncidentElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.CoutIncidentElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(ContraventionElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.ContraventionElement>(23);
                __builder2.AddComponentParameter(24, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(25, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(26, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(27, delegate (object __value)
                {
                    ContraventionElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.ContraventionElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(TypologieDuParcElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.TypologieDuParcElement>(28);
                __builder2.AddComponentParameter(29, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(30, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(31, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(32, delegate (object __value)
                {
                    TypologieDuParcElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.TypologieDuParcElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(CompositionDuParcElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.CompositionDuParcElement>(33);
                __builder2.AddComponentParameter(34, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(35, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(36, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(37, delegate (object __value)
                {
                    CompositionDuParcElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.CompositionDuParcElement)__value;
                });
                __builder2.CloseComponent();
            }
            else if (typeof(VetusteDuParcElement).FullName == TypeFullName)
            {
                __builder2.OpenComponent<global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.VetusteDuParcElement>(38);
                __builder2.AddComponentParameter(39, "ShowLegend", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowLegend));
                __builder2.AddComponentParameter(40, "Filter", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Filter));
                __builder2.AddComponentParameter(41, "Title", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Name));
                __builder2.AddComponentReferenceCapture(42, delegate (object __value)
                {
                    VetusteDuParcElement = (global::Dravotra.Reports.Lib.Kpi.KpiCarLoss.VetusteDuParcElement)__value;
                });
                __builder2.CloseComponent();
            }
            else
            {
                // A null, empty or unknown TypeFullName reaches this point and aborts the render,
                // so callers must pass one of the eight chart types above.
                throw new NotImplementedException("Type non implémenté");
            }
            __builder2.CloseElement();
        }
        #region User
        /// <summary>
        /// This cascading value is looked up by the name "UserRight", so an ancestor must cascade
        /// it under that exact name. If it does not, the value is loaded in OnInitializedAsync.
        /// </summary>
        [CascadingParameter(Name = nameof(UserRight))]
        public UserRight UserRight { get; set; }
        #endregion
        #region Parameters
        /// <summary>
        /// This value must equal the FullName of one chart type handled in BuildRenderTree, or
        /// rendering throws.
        /// </summary>
        [Parameter]
        public string TypeFullName { get; set; }

        /// <summary>
        /// This filter is handed to whichever chart is shown, and that chart queries its data with
        /// it.
        /// </summary>
        [Parameter]
        public IKpiCarLossFilter Filter { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public bool ShowLegend { get; set; }

        [Parameter]
        public string BaseUri { get; set; }
        #endregion
        #region IHM
        /// <summary>
        /// Each of these fields holds the captured reference to its chart, and only the chart that
        /// was rendered sets its own.
        /// </summary>
        private RejetCo2Element RejetCo2Element { get; set; }

        private ConsoMoyElement ConsoMoyElement { get; set; }

        private KmParcouruElement KmParcouruElement { get; set; }

        private CoutIncidentElement CoutIncidentElement { get; set; }

        private ContraventionElement ContraventionElement { get; set; }

        private TypologieDuParcElement TypologieDuParcElement { get; set; }

        private CompositionDuParcElement CompositionDuParcElement { get; set; }

        private VetusteDuParcElement VetusteDuParcElement { get; set; }
        #endregion
        #region Cycle de vie
        /// <summary>
        /// The base call runs first. The rights are fetched only when no ancestor cascaded a
        /// UserRight, so a cascaded value always takes precedence over the service call.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // This awaits the service, so the first render can happen before it returns, with
            // UserRight still null.
            UserRight ??= await _loginWebService.GetConnexionStatus();
        }
        #endregion

        #region Publique
        /// <summary>
        /// Only the chart picked by TypeFullName renders and captures its reference, so the others
        /// are normally null and each call is guarded. Calling this before the first render does
        /// nothing. The order of the calls has no effect, because only one chart is expected to be
        /// present.
        /// </summary>
        public virtual void Update()
        {
            RejetCo2Element?.Update();
            ConsoMoyElement?.Update();
            KmParcouruElement?.Update();
            CoutIncidentElement?.Update();
            ContraventionElement?.Update();
            VetusteDuParcElement?.Update();
            TypologieDuParcElement?.Update();
            CompositionDuParcElement?.Update();
        }
        #endregion

        #region Service
        [Inject]
        private WebServices.LoginWebService _loginWebService { get; set; }
        #endregion
    }
}
