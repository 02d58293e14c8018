/*
 * Renders the top-menu layout header in two rows. The upper row holds the branding component, an
 * empty navigation list and the toolbar component. The lower row wraps the main menu component in
 * a navigation list. The markup is written straight into the render tree, with no parameters or
 * state.
 */
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;
using Volo.Abp.MultiTenancy;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;

public class MainHeader : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "lpx-header-top");
        builder.OpenComponent<MainHeaderBranding>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n      ");
        // This top-row list is static markup with no items, so the menu entries appear only in the
        // bottom row.
        builder.AddMarkupContent(5, "<nav class=\"lpx-nav me-auto\"><ul class=\"lpx-nav-menu\"></ul></nav>\r\n      \r\n      ");
        builder.OpenComponent<MainHeaderToolbar>(6);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n   ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "lpx-header-bottom");
        builder.OpenElement(10, "nav");
        builder.AddAttribute(11, "class", "lpx-nav");
        builder.OpenElement(12, "ul");
        builder.AddAttribute(13, "class", "lpx-nav-menu");
        builder.OpenComponent<MainMenu>(14);
        builder.CloseComponent();
        // These four closes end the list, the nav, the bottom row and the header, in that order;
        // every Open call above needs its matching Close.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
