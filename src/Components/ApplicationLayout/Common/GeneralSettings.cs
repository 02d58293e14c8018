/*
 * Renders a dropdown that lists the theme styles from LeptonXThemeOptions.Styles and lets the user
 * switch between them. OnInitializedAsync asks ILeptonXStyleProvider for the current style name
 * and stores it in SelectedStyle. SelectedStyle is the only state that rendering and clicks share:
 * the toggle shows that style's icon, and the matching item gets the selected class. A click
 * stores the new name, calls the browser function abpMudBlazorLeptonX.switchStyle with it, and the
 * component re-renders. BuildStyleItems is separate so that MobileGeneralSettings can emit the
 * items without the dropdown around them.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Volo.Abp.LeptonX.Shared;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;

public class GeneralSettings : ComponentBase
{
    [Inject]
    protected IOptions<LeptonXThemeOptions> Options { get; set; } = default!;

    [Inject]
    protected ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;

    [Inject]
    protected IStringLocalizerFactory StringLocalizerFactory { get; set; } = default!;

    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Holds a key of Options.Value.Styles, or null before initialization has finished or when
    /// nothing is selected.
    /// </summary>
    protected string? SelectedStyle { get; set; }

    protected override async Task OnInitializedAsync()
    {
        SelectedStyle = await LeptonXStyleProvider.GetSelectedStyleAsync();
    }

    protected virtual async Task SelectStyleAsync(string style)
    {
        // The name is stored before the script call. The EventCallback is bound to this component,
        // so Blazor re-renders when the handler yields or finishes, and that render moves the
        // selected class to the new item.
        SelectedStyle = style;
        await JSRuntime.InvokeVoidAsync("abpMudBlazorLeptonX.switchStyle", style);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dropdown lpx-general-settings");
        builder.OpenElement(2, "a");
        builder.AddAttribute(3, "class", "lpx-menu-item-link dropdown-toggle");
        builder.AddAttribute(4, "href", "javascript:void(0)");
        builder.AddAttribute(5, "role", "button");
        builder.AddAttribute(6, "data-bs-toggle", "dropdown");
        builder.AddAttribute(7, "aria-expanded", "false");
        builder.OpenElement(8, "i");
        // A null name becomes an empty string, because a Dictionary lookup throws on a null key.
        // An empty or unknown name finds no style and falls back to the gear icon. For example,
        // SelectedStyle "dark" with a "dark" entry whose Icon is X gives the class "lpx-icon X".
        builder.AddAttribute(9, "class", "lpx-icon " + (Options.Value.Styles.GetValueOrDefault(SelectedStyle ?? string.Empty)?.Icon ?? "bi bi-gear-wide-connected"));
        builder.AddAttribute(10, "aria-hidden", "true");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(11, "ul");
        builder.AddAttribute(12, "class", "dropdown-menu dropdown-menu-end");
        BuildStyleItems(builder);
        builder.CloseElement();
        builder.CloseElement();
    }

    protected void BuildStyleItems(RenderTreeBuilder builder)
    {
        // Blazor's diff expects fixed sequence numbers inside a loop, so 20 to 34 repeat for every
        // style. Each iteration emits one li, in the dictionary's enumeration order, with no keys
        // set.
        foreach (var (name, style) in Options.Value.Styles)
        {
            builder.OpenElement(20, "li");
            builder.AddAttribute(21, "class", "outer-menu-item");
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "class", "lpx-menu-item-link lpx-menu-item dropdown-item" + (name == SelectedStyle ? " selected" : ""));
            builder.AddAttribute(24, "href", "javascript:void(0)");
            builder.AddAttribute(25, "data-lpx-style", name);
            // A foreach variable is new in each iteration, so every lambda captures its own name,
            // and a click selects that item's style.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectStyleAsync(name)));
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "lpx-menu-item-icon");
            builder.OpenElement(29, "i");
            builder.AddAttribute(30, "class", "lpx-icon " + style.Icon);
            builder.AddAttribute(31, "aria-hidden", "true");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(32, "span");
            builder.AddAttribute(33, "class", "lpx-menu-item-text");
            // The display name is localized through the injected factory. The resulting Value is
            // the text shown in the menu.
            builder.AddContent(34, style.DisplayName.Localize(StringLocalizerFactory).Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
