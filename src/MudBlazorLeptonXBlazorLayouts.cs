/*
 * Names the three layout component types the theme can switch between. The options default to
 * SideMenu, and the settings-based manager chooses among these values.
 */
using System;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

public static class MudBlazorLeptonXBlazorLayouts
{
    public static readonly Type SideMenu = typeof(SideMenuLayout);
    public static readonly Type TopMenu = typeof(TopMenuLayout);
    public static readonly Type PublicWebsite = typeof(DefaultLayout);
}
