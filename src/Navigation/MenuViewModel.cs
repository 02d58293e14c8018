/*
 * Holds the tree of MenuItemViewModel nodes and keeps their active and open flags. After Items is
 * built, SetParents and SetMenuItemDepth fill in each node's Parent and Depth. Activate walks the
 * Parent links, so without SetParents only the item itself would be marked. Activate and
 * ToggleOpen both raise StateChanged so that subscribers can re-render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;

public class MenuViewModel
{
    public ApplicationMenu Menu { get; set; } = default!;

    public List<MenuItemViewModel> Items { get; set; } = [];

    public event EventHandler? StateChanged;

    private MenuItemViewModel? _activeItem;

    public void SetParents()
    {
        SetParents(Items, null);
    }

    /// <summary>
    /// Passing null starts at the root Items. With depth 0, roots get 0, their children 1, and
    /// grandchildren 2.
    /// </summary>
    public void SetMenuItemDepth(int depth, List<MenuItemViewModel>? items)
    {
        foreach (var item in items ?? Items)
        {
            item.Depth = depth;
            SetMenuItemDepth(depth + 1, item.Items);
        }
    }

    public void Activate(MenuItemViewModel menuItem)
    {
        if (_activeItem == menuItem)
        {
            return;
        }

        _activeItem = menuItem;
        var ancestors = new HashSet<MenuItemViewModel>();
        for (var parent = menuItem.Parent; parent != null; parent = parent.Parent)
        {
            ancestors.Add(parent);
        }

        // Flatten yields each node before its descendants, so every node in the tree is visited
        // once.
        foreach (var item in Flatten(Items))
        {
            item.IsActive = item == menuItem || ancestors.Contains(item);
            // Open flags only accumulate here: the ancestors of the new item are opened, and items
            // opened earlier stay open.
            item.IsOpen |= ancestors.Contains(item);
        }

        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    public void ToggleOpen(MenuItemViewModel menuItem)
    {
        menuItem.IsOpen = !menuItem.IsOpen;
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    private static void SetParents(List<MenuItemViewModel> items, MenuItemViewModel? parent)
    {
        foreach (var item in items)
        {
            item.Parent = parent;
            SetParents(item.Items, item);
        }
    }

    private static IEnumerable<MenuItemViewModel> Flatten(List<MenuItemViewModel> items)
    {
        return items.SelectMany(item => Flatten(item.Items).Prepend(item));
    }
}
