/*
 * Renders one KPI chart component, chosen at runtime by comparing a type's full name against a
 * fixed set of element types, and passes it the legend flag, the filter and the name as its title.
 * The rendered child is captured into the matching private property, so that Update can later pass
 * a refresh call down to it. On initialization the user right is loaded from the login service
 * when no ancestor cascades one. A TypeFullName that matches none of the known types makes
 * rendering throw.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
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
        /// Each branch uses its own constant sequence numbers, so Blazor's diff can tell the
        /// branches apart when TypeFullName changes between renders; the outer div keeps sequence
        /// numbers 0 and 1 in every case.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kpiCarlossBuilderItem");
            // This is ordinal string equality on the namespace-qualified name. For example,
            // "RejetCo2Element" on its own matches no branch, and neither does a null
            // TypeFullName; both fall through to the exception at the end.
            if (typeof(RejetCo2Element).FullName == TypeFullName)
            {
                builder.OpenComponent<RejetCo2Element>(3);
                builder.AddComponentParameter(4, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(5, "Filter", Filter);
                builder.AddComponentParameter(6, "Title", Name);
                // The capture delegate runs after the child has been rendered, so the property
                // stays null before the first render completes; Update relies on null-conditional
                // calls for that reason.
                builder.AddComponentReferenceCapture(7, delegate (object value)
                {
                    RejetCo2Element = (RejetCo2Element)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(ConsoMoyElement).FullName == TypeFullName)
            {
                builder.OpenComponent<ConsoMoyElement>(8);
                builder.AddComponentParameter(9, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(10, "Filter", Filter);
                builder.AddComponentParameter(11, "Title", Name);
                builder.AddComponentReferenceCapture(12, delegate (object value)
                {
                    ConsoMoyElement = (ConsoMoyElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(KmParcouruElement).FullName == TypeFullName)
            {
                builder.OpenComponent<KmParcouruElement>(13);
                builder.AddComponentParameter(14, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(15, "Filter", Filter);
                builder.AddComponentParameter(16, "Title", Name);
                builder.AddComponentReferenceCapture(17, delegate (object value)
                {
                    KmParcouruElement = (KmParcouruElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(CoutIncidentElement).FullName == TypeFullName)
            {
                builder.OpenComponent<CoutIncidentElement>(18);
                builder.AddComponentParameter(19, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(20, "Filter", Filter);
                builder.AddComponentParameter(21, "Title", Name);
                builder.AddComponentReferenceCapture(22, delegate (object value)
                {
                    CoutIncidentElement = (CoutIncidentElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(ContraventionElement).FullName == TypeFullName)
            {
                builder.OpenComponent<ContraventionElement>(23);
                builder.AddComponentParameter(24, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(25, "Filter", Filter);
                builder.AddComponentParameter(26, "Title", Name);
                builder.AddComponentReferenceCapture(27, delegate (object value)
                {
                    ContraventionElement = (ContraventionElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(TypologieDuParcElement).FullName == TypeFullName)
            {
                builder.OpenComponent<TypologieDuParcElement>(28);
                builder.AddComponentParameter(29, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(30, "Filter", Filter);
                builder.AddComponentParameter(31, "Title", Name);
                builder.AddComponentReferenceCapture(32, delegate (object value)
                {
                    TypologieDuParcElement = (TypologieDuParcElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(CompositionDuParcElement).FullName == TypeFullName)
            {
                builder.OpenComponent<CompositionDuParcElement>(33);
                builder.AddComponentParameter(34, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(35, "Filter", Filter);
                builder.AddComponentParameter(36, "Title", Name);
                builder.AddComponentReferenceCapture(37, delegate (object value)
                {
                    CompositionDuParcElement = (CompositionDuParcElement)value;
                });
                builder.CloseComponent();
            }
            else if (typeof(VetusteDuParcElement).FullName == TypeFullName)
            {
                builder.OpenComponent<VetusteDuParcElement>(38);
                builder.AddComponentParameter(39, "ShowLegend", ShowLegend);
                builder.AddComponentParameter(40, "Filter", Filter);
                builder.AddComponentParameter(41, "Title", Name);
                builder.AddComponentReferenceCapture(42, delegate (object value)
                {
                    VetusteDuParcElement = (VetusteDuParcElement)value;
                });
                builder.CloseComponent();
            }
            else
            {
                // The throw happens after the outer div has been opened, so the closing call below
                // is never reached for an unknown or null type name.
                throw new NotImplementedException("Type non implémenté");
            }
            builder.CloseElement();
        }
        #region User
        /// <summary>
        /// This is matched against an ancestor's cascading value by the name "UserRight", not by
        /// type alone, and it may be absent, in which case OnInitializedAsync fills it in.
        /// </summary>
        [CascadingParameter(Name = nameof(UserRight))]
        public UserRight UserRight { get; set; }
        #endregion
        #region Parameters
        [Parameter]
        public string TypeFullName { get; set; }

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
        /// A render assigns only the property whose branch was taken. The other properties keep
        /// whatever they last held, which is null unless TypeFullName switched to another type
        /// earlier.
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
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Blazor assigns parameters, cascading ones included, before OnInitializedAsync runs,
            // so ??= calls the login service only when no ancestor supplied a UserRight.
            UserRight ??= await _loginWebService.GetConnexionStatus();
        }
        #endregion

        #region Publique
        /// <summary>
        /// This forwards a refresh to every captured element; null-conditional calls skip those
        /// that were never rendered. Calling it before the first render has completed does nothing,
        /// because no reference has been captured yet. It is virtual, so derived builders can
        /// extend the refresh.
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
        /// <summary>
        /// Blazor fills this through property injection, which also works on non-public properties;
        /// it is available by the time OnInitializedAsync runs.
        /// </summary>
        [Inject]
        private WebServices.LoginWebService _loginWebService { get; set; }
        #endregion
    }
}
