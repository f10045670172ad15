/*
 * Renders a loading spinner as fixed markup, which the KPI card shows in place of its chart until
 * data arrives.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib.Kpi.KpiCarLoss;

public class SpinnerBlock : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<div class=\"containerSpinner\"><div class=\"spinner-border\" role=\"status\"><span class=\"sr-only\"></span></div></div>");
    }
}
