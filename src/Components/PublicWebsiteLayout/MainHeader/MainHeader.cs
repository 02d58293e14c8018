/*
 * Renders the public website header as one top row. The row holds MainHeaderBranding, a nav whose
 * ul is filled by MainMenu, and then MainHeaderToolbar. It takes no parameters and keeps no state.
 * The branding component is the one from the application layout's top-menu header namespace.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.MainHeader;

public class MainHeader : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "lpx-header-top");
        builder.OpenComponent<MainHeaderBranding>(3);
        builder.CloseComponent();
        builder.OpenElement(4, "nav");
        builder.AddAttribute(5, "class", "lpx-nav me-auto");
        builder.OpenElement(6, "ul");
        builder.AddAttribute(7, "class", "lpx-nav-menu");
        // MainMenu's output becomes the children of this ul.
        builder.OpenComponent<MainMenu>(8);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<MainHeaderToolbar>(9);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
