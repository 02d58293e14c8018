/*
 * Renders one entry of the site's main navigation and, when it matches the current page, marks it
 * active in the shared menu model. The parent supplies the shared Menu and the item; the injected
 * page layout and navigation manager decide activation. Activation is rechecked after every
 * parameter update, on every location change and whenever the layout's MenuItemName changes.
 * BuildRenderTree picks one of four shapes: a custom component, a leaf link, a top-level dropdown
 * grid or a nested submenu. Parent shapes render a MainMenuItem for each child, so the tree
 * recurses down to its leaves, and Dispose detaches both event handlers.
 */
using System;
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.Navigation;

public class MainMenuItem : ComponentBase, IDisposable
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    protected PageLayout PageLayout { get; set; } = null!;

    [Inject]
    protected IJSRuntime JsRuntime { get; set; } = null!;

    [Parameter]
    public MenuViewModel Menu { get; set; } = null!;

    [Parameter]
    public MenuItemViewModel MenuItem { get; set; } = null!;

    protected override void OnParametersSet()
    {
        ActivateCurrentPage();

        // Update active state based on current page
        PageLayout.PropertyChanged -= OnPageLayoutPropertyChanged;
        // Removing the handler before adding it leaves exactly one subscription from this
        // instance, because this method runs on every parameter update. Without the removal, each
        // update would stack another handler, and ActivateCurrentPage would run once per stacked
        // copy.
        PageLayout.PropertyChanged += OnPageLayoutPropertyChanged;
    }

    private void OnPageLayoutPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Other PageLayout property changes are ignored.
        if (e.PropertyName == nameof(PageLayout.MenuItemName))
        {
            ActivateCurrentPage();
        }
    }

    protected override void OnInitialized()
    {
        // Subscribed once per instance and undone in Dispose.
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    protected virtual void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        ActivateCurrentPage();
    }

    /// <summary>
    /// Items without a URL are never activated. When the layout names no menu item, the check
    /// compares URL paths. Otherwise only the name is compared and the URL is ignored.
    /// </summary>
    protected virtual void ActivateCurrentPage()
    {
        if (MenuItem.MenuItem.Url.IsNullOrEmpty())
        {
            return;
        }

        if (PageLayout.MenuItemName.IsNullOrEmpty())
        {
            // For example, "~/products/" becomes "products/" and then "products". "~/" becomes "",
            // which matches the site root.
            var menuItemUrl = MenuItem.MenuItem.Url.Replace("~/", string.Empty).Trim('/');
            // AbsolutePath drops the query and fragment. A current URI with the path "/Products/"
            // ends up as "Products", which matches "products" because the comparison ignores case.
            var currentUrl = new Uri(NavigationManager.Uri.TrimEnd('/')).AbsolutePath.Trim('/');
            if (menuItemUrl.TrimEnd('/').Equals(currentUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                Menu.Activate(MenuItem);
            }

            // Returning here keeps the name-based check below from running when no name is set.
            return;
        }

        // Ordinal, case-sensitive name match.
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
        // Without these removals, the injected services would keep references to a disposed
        // component and keep calling ActivateCurrentPage on it.
        PageLayout.PropertyChanged -= OnPageLayoutPropertyChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var cssClass = string.IsNullOrEmpty(MenuItem.MenuItem.CssClass) ? string.Empty : MenuItem.MenuItem.CssClass;
        // When a type is returned that derives from ComponentBase, it replaces all of the default
        // markup below via DynamicComponent. This applies to both leaf and parent items.
        var componentType = MenuItem.MenuItem.GetComponentTypeOrDefault();

        if (MenuItem.MenuItem.IsLeaf)
        {
            // "~/about" gives "/about". A null URL or a bare "~" falls back to the root "/".
            var href = MenuItem.MenuItem.Url == null ? "/" : MenuItem.MenuItem.Url.TrimStart('~');
            if (href.IsNullOrEmpty())
            {
                href = "/";
            }

            if (componentType != null && typeof(ComponentBase).IsAssignableFrom(componentType))
            {
                // Sequence numbers are fixed literals per call site, so the renderer can match
                // frames across renders.
                builder.OpenComponent<DynamicComponent>(0);
                builder.AddComponentParameter(1, "Type", componentType);
                builder.CloseComponent();
                return;
            }

            // Top-level leaves always show their text. Deeper leaves get a class that hides the
            // text.
            var textClass = MenuItem.Depth != 0 ? "hidden-in-hover-trigger" : string.Empty;
            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "href", href);
            builder.AddAttribute(4, "target", MenuItem.MenuItem.Target);
            builder.AddAttribute(5, "class", "lpx-menu-item-link lpx-menu-item " + cssClass);
            builder.AddAttribute(6, "id", MenuItem.MenuItem.ElementId);

            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "lpx-menu-item-icon");
            builder.OpenElement(9, "i");
            builder.AddAttribute(10, "class", "lpx-icon " + MenuItem.MenuItem.Icon);
            builder.AddAttribute(11, "aria-hidden", "true");
            builder.CloseElement();
            builder.CloseElement();

            // Whitespace markup keeps the spacing between icon and text.
            builder.AddMarkupContent(12, "\r\n\t\t\t");

            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "lpx-menu-item-text " + textClass);
            builder.AddContent(15, MenuItem.MenuItem.DisplayName);
            builder.CloseElement();

            // Only depth-1 leaves get a caret icon.
            if (MenuItem.Depth == 1)
            {
                builder.AddMarkupContent(16, "<i class=\"dd-icon hidden-in-hover-trigger lpx-caret bi-chevron-up\" aria-hidden=\"true\"></i>");
            }

            builder.CloseElement();
            return;
        }

        if (componentType != null && typeof(ComponentBase).IsAssignableFrom(componentType))
        {
            builder.OpenComponent<DynamicComponent>(17);
            builder.AddComponentParameter(18, "Type", componentType);
            builder.CloseComponent();
            return;
        }

        // A top-level parent becomes a Bootstrap dropdown toggle followed by a fixed-width panel.
        // Each child sits in its own grid column with its own list.
        if (MenuItem.Depth == 0)
        {
            builder.OpenElement(19, "a");
            builder.AddAttribute(20, "class", "lpx-menu-item-link lpx-menu-item dropdown-toggle");
            builder.AddAttribute(21, "role", "button");
            builder.AddAttribute(22, "href", "#");
            builder.AddAttribute(23, "data-bs-toggle", "dropdown");
            builder.AddAttribute(24, "aria-expanded", "false");
            builder.AddAttribute(25, "id", MenuItem.MenuItem.ElementId);
            builder.AddContent(26, MenuItem.MenuItem.DisplayName);
            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "dropdown-menu p-3 rounded-3 border-0 shadow");
            builder.AddAttribute(29, "style", "width: 1224px");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row");
            // Reusing sequence numbers 32–39 on each iteration is allowed. The renderer matches
            // repeated frames in order.
            foreach (var child in MenuItem.Items)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "col-md-6 col-lg-4");
                builder.OpenElement(34, "ul");
                builder.OpenElement(35, "li");
                builder.AddAttribute(36, "class", "outer-menu-item " + cssClass);
                builder.OpenComponent<MainMenuItem>(37);
                builder.AddComponentParameter(38, "Menu", Menu);
                builder.AddComponentParameter(39, "MenuItem", child);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // Depth-1 parents show an up chevron. Deeper parents show a down chevron.
        var angle = MenuItem.Depth == 1 ? "bi-chevron-up" : "bi-chevron-down";
        builder.OpenElement(40, "a");
        builder.AddAttribute(41, "class", "lpx-menu-item-link lpx-menu-item");
        builder.AddAttribute(42, "tabindex", "0");
        builder.AddAttribute(43, "id", MenuItem.MenuItem.ElementId);

        builder.OpenElement(44, "span");
        builder.AddAttribute(45, "class", "lpx-menu-item-icon");
        builder.OpenElement(46, "i");
        builder.AddAttribute(47, "class", "lpx-icon " + MenuItem.MenuItem.Icon);
        builder.AddAttribute(48, "aria-hidden", "true");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(49, "\r\n\t\t\t\t");

        builder.OpenElement(50, "span");
        builder.AddAttribute(51, "class", "lpx-menu-item-text hidden-in-hover-trigger");
        builder.AddContent(52, MenuItem.MenuItem.DisplayName);
        builder.CloseElement();

        builder.AddMarkupContent(53, "\r\n\t\t\t\t");

        builder.OpenElement(54, "i");
        builder.AddAttribute(55, "class", "dd-icon hidden-in-hover-trigger lpx-caret " + angle);
        builder.AddAttribute(56, "aria-hidden", "true");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(57, "ul");
        builder.AddAttribute(58, "class", "lpx-inner-menu hidden-in-hover-trigger lpx-menu-flex");
        builder.OpenElement(59, "li");
        builder.AddAttribute(60, "class", "lpx-inner-menu-item lpx-inner-has-sub-menu");
        // All children render inside one list item, each as a recursive MainMenuItem with the same
        // shared Menu.
        foreach (var child in MenuItem.Items)
        {
            builder.OpenComponent<MainMenuItem>(61);
            builder.AddComponentParameter(62, "Menu", Menu);
            builder.AddComponentParameter(63, "MenuItem", child);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
