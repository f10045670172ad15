/*
 * Renders a full-screen icon button that passes each click on to the parent's OnClick callback and
 * keeps no state of its own. It reuses the favourite button's container class for its styling.
 */
using Dravotra.Reports.Lib.WebServices;


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Dravotra.Reports.Lib.Composants.Buttons;

public class BoutonFullscreen : ComponentBase
{
    [Parameter] public EventCallback OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "favoriContainer");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _onclick));
        builder.AddAttribute(3, "title", "Plein écran");
        builder.AddMarkupContent(4, "<i class=\"fa fa-arrows-alt\" aria-hidden=\"true\"></i>");
        builder.CloseElement();
    }

    /// <summary>
    /// This handler is wrapped as a plain action, and the callback it awaits carries no value.
    /// </summary>
    private async void _onclick()
    {
        await OnClick.InvokeAsync();
    }
}
