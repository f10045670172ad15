/*
 * Shows an evaluation KPI's average score as text with two decimals and a percent sign. For
 * example, 87.5 displays as "Note moyenne : 87.50%". Nothing is rendered when the data or its
 * average is missing.
 */
using Dravotra.Reports.Commons.Models.KpiDatas.KpiAchatEvaluation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Dravotra.Reports.Lib.Composants.KpiAchatEvaluation;

public class NoteMoyenne : ComponentBase
{
    [Parameter] public NoteData? KpiData { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (KpiData is not null && KpiData.Moyenne.HasValue)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "note-moyenne");
            builder.AddContent(2, "Note moyenne : ");
            builder.AddContent(3, $"{KpiData.Moyenne:F2}%");
            builder.CloseElement();
        }
    }
}
