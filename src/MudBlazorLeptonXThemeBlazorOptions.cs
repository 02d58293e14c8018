/*
 * Holds the theme's layout choice, which defaults to the side menu, and a selector for mobile menu
 * items, which by default keeps only items with no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

public class MudBlazorLeptonXThemeBlazorOptions
{
    public Type Layout { get; set; } = MudBlazorLeptonXBlazorLayouts.SideMenu;

    public Func<IReadOnlyList<MenuItemViewModel>, IEnumerable<MenuItemViewModel>> MobileMenuSelector { get; set; } = menuItems => menuItems.Where(x => x.Items.IsNullOrEmpty());
}
