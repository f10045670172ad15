/*
 * Renders a clickable star that toggles a favourite flag. It shows a filled star when enabled and
 * an outline star when not. A click flips IsEnabled, updates the parent's two-way binding through
 * IsEnabledChanged, and then raises OnClick. Both callbacks receive the new value.
 */
namespace Dravotra.Reports.Lib.Composants.Buttons;

using Lib.Helpers;
using Lib.WebServices;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.Rendering;


public class BoutonFavori : ComponentBase
{
    [Parameter] public EventCallback<bool> OnClick { get; set; }

    //Two-way communication
    [Parameter] public bool IsEnabled { get; set; }
    [Parameter] public EventCallback<bool> IsEnabledChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "favoriContainer");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _onclick));
        // At opacity 0 the disabled button is invisible, but only its opacity changes, so it still
        // receives clicks.
        builder.AddAttribute(3, "style", "opacity: " + (IsEnabled ? "1 !important" : "0"));
        builder.AddAttribute(4, "title", "Mettre en favori");
        if (IsEnabled)
        {
            builder.AddMarkupContent(5, "<i class=\"fa fa-star favoriEnabled\" aria-hidden=\"true\"></i>");
        }
        else
        {
            builder.AddMarkupContent(6, "<i class=\"fa fa-star-o favoriDisabled\" aria-hidden=\"true\"></i>");
        }
        builder.CloseElement();
    }

    /// <summary>
    /// The factory wraps this as a plain action, so the renderer doesn't await it, but the two
    /// callbacks still run one after the other.
    /// </summary>
    private async void _onclick()
    {
        IsEnabled = !IsEnabled;
        await IsEnabledChanged.InvokeAsync(IsEnabled);
        await OnClick.InvokeAsync(IsEnabled);
    }
}
