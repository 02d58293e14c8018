/*
 * Wraps one ApplicationMenuItem as a tree node: its children, a Parent link and a Depth, which
 * MenuViewModel fills in, plus active and open flags.
 */
using System.Collections.Generic;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;

public class MenuItemViewModel
{
    public ApplicationMenuItem MenuItem { get; set; } = default!;

    public List<MenuItemViewModel> Items { get; set; } = [];

    public MenuItemViewModel? Parent { get; set; }

    public bool IsActive { get; set; }

    public bool IsOpen { get; set; }

    public int Depth { get; set; }
}
