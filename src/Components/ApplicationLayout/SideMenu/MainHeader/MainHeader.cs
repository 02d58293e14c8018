/*
 * Renders the sidebar of the side-menu layout: a container div, the sidebar div, a logo area
 * holding MainHeaderBranding, and a nav whose ul is filled by MainMenu. It takes no parameters and
 * keeps no state. MainHeaderBranding comes from the top-menu header namespace, so both layouts
 * share one branding component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.MainHeader;

public class MainHeader : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lpx-sidebar-container");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "lpx-sidebar");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "lpx-logo-container");
        builder.OpenComponent<MainHeaderBranding>(6);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(7, "nav");
        builder.AddAttribute(8, "class", "lpx-nav");
        builder.OpenElement(9, "ul");
        builder.AddAttribute(10, "class", "lpx-nav-menu");
        // MainMenu renders straight inside this ul, so its output forms the list's children.
        builder.OpenComponent<MainMenu>(11);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
