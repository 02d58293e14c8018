/*
 * Marks this side-menu entry as active when it matches the current page. It re-checks when
 * parameters are set, on every navigation and whenever the layout's menu item name changes, and
 * calls Menu.Activate on a match. The event subscriptions made at initialization are removed on
 * dispose.
 */
using System;
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;

public partial class MainMenuItem : ComponentBase, IDisposable
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; } = default!;
    [Inject]
    protected PageLayout PageLayout { get; set; } = default!;

    [Parameter]
    public MenuViewModel Menu { get; set; } = default!;

    [Parameter]
    public MenuItemViewModel MenuItem { get; set; } = default!;

    protected override void OnParametersSet()
    {
        ActivateCurrentPage();
    }

    protected override void OnInitialized()
    {
        // These handlers are attached once here and must be detached in Dispose, or the injected
        // services keep calling this component after it is removed.
        NavigationManager.LocationChanged += OnLocationChanged;
        PageLayout.PropertyChanged += OnPageLayoutPropertyChanged;
    }

    protected virtual void OnPageLayoutPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(PageLayout.MenuItemName))
        {
            ActivateCurrentPage();
        }
    }

    protected virtual void OnLocationChanged(object? sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e)
    {
        ActivateCurrentPage();
    }

    protected virtual void ActivateCurrentPage()
    {
        // Items without a URL are never activated by this method.
        if (MenuItem.MenuItem.Url.IsNullOrEmpty())
        {
            return;
        }

        if (PageLayout.MenuItemName.IsNullOrEmpty())
        {
            var url = MenuItem.MenuItem.Url!.Replace("~/",string.Empty).Trim('/');
            var uri = new Uri(NavigationManager.Uri.TrimEnd('/'));
            var currentPageUrl = uri.AbsolutePath.Trim('/');

            if (url.TrimEnd('/').Equals(currentPageUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                Menu.Activate(MenuItem);
            }

            return;
        }

        // A layout name that is set overrides URL matching, so only the item with exactly that
        // name (compared case-sensitively) is activated.
        if (PageLayout.MenuItemName == MenuItem.MenuItem.Name)
        {
            Menu.Activate(MenuItem);
        }
    }

    protected virtual void ToggleMenu()
    {
        Menu.ToggleOpen(MenuItem);
    }

    public virtual void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
        PageLayout.PropertyChanged -= OnPageLayoutPropertyChanged;
    }
}
