/*
 * Builds the mobile navigation bar and its hidden panel. The bar holds up to two main-menu tabs, a
 * hamburger, a settings tab and a login or avatar tab. The panel holds the logo, the full main
 * menu, general settings and a user section. OnInitializedAsync reads the selected style, runs the
 * options setup, then lets SetMenuAndProfileAsync load the user menu, merge the main and mobile
 * toolbars, pick the tab items and set the avatar URL. BuildRenderTree reads those fields, and
 * each toggle value (routes, settings, user) matches the data-lpx-mobile-menu attribute of one
 * panel list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.LeptonX.Shared.Localization;
using Volo.Abp.LeptonXTheme.Management.Domain.Shared;
using Volo.Abp.Ui.Branding;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;
using Volo.Abp.MultiTenancy;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.Navigation;

public class MobileNavbar : ComponentBase
{
    [Inject]
    protected IStringLocalizer<LeptonXResource> L { get; set; } = default!;

    [Inject]
    protected IMenuManager MenuManager { get; set; } = default!;

    [Inject]
    protected ICurrentUser CurrentUser { get; set; } = default!;

    [Inject]
    protected ICurrentTenant CurrentTenant { get; set; } = default!;

    [Inject]
    protected MainMenuProvider MainMenuProvider { get; set; } = default!;

    [Inject]
    protected IOptions<MudBlazorLeptonXThemeBlazorOptions> Options { get; set; } = default!;

    [Inject]
    protected IToolbarManager ToolbarManager { get; set; } = default!;

    [Inject]
    private ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;

    [Inject]
    private IBrandingProvider BrandingProvider { get; set; } = default!;

    /// <summary>
    /// Null until SetMenuAndProfileAsync runs; the render checks it, so the user section has no
    /// menu links while it is null.
    /// </summary>
    protected ApplicationMenu? UserMenu { get; set; }
    
    /// <summary>
    /// Stays null for anonymous users and for authenticated users whose Id is null.
    /// </summary>
    protected string? ProfileImageUrl { get; set; }
    
    /// <summary>
    /// Starts as an empty list so the tab loop renders nothing before the menu is loaded;
    /// afterwards it holds at most two items.
    /// </summary>
    protected List<MenuItemViewModel>? SelectedMenuItems { get; set; } = new();

    /// <summary>
    /// Relative link, resolved against the page's base URL; virtual so a derived navbar can point
    /// elsewhere.
    /// </summary>
    protected virtual string LoginLink => "account/login";
    /// <summary>
    /// Assigned only in SetMenuAndProfileAsync; until then it is null despite the default!
    /// initializer, which is why the render tests it.
    /// </summary>
    protected Toolbar Toolbar { get; set; } = default!;

    /// <summary>
    /// Compared with "light" when choosing the default logo; any other value, including null,
    /// selects the reverse logo.
    /// </summary>
    private string? CurrentStyle { get; set; }

    /// <summary>
    /// Blazor can render the component at the first incomplete await here, before the menus are
    /// loaded, so BuildRenderTree has to cope with a null UserMenu and Toolbar and an empty
    /// SelectedMenuItems.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        CurrentStyle = await LeptonXStyleProvider.GetSelectedStyleAsync();
        await Options.SetAsync();
        await SetMenuAndProfileAsync();
    }

    protected virtual async Task SetMenuAndProfileAsync()
    {
        UserMenu = await MenuManager.GetAsync(StandardMenus.User);
        // The main toolbar's item list is then extended in place with the mobile toolbar's items,
        // so main items come first and mobile items follow; the user section renders all of them
        // in that order.
        Toolbar = await ToolbarManager.GetAsync(StandardToolbars.Main);

        var mobileToolbar = await ToolbarManager.GetAsync("LeptonXMainMobile");
        Toolbar.Items.AddRange(mobileToolbar.Items);

        var menu = await MainMenuProvider.GetMenuAsync();
        // The options selector receives a read-only view of the top-level items, and whatever it
        // returns is cut to two: a selector yielding five items leaves the first two, and one
        // yielding none leaves the tab strip empty.
        SelectedMenuItems = Options.Value.MobileMenuSelector(menu.Items.AsReadOnly()).Take(2).ToList();

        if (CurrentUser.IsAuthenticated)  
        {
            // The Id check guards the GetId call, so an authenticated user with no Id gets no
            // avatar URL.
            if (CurrentUser.Id != null)
            {
                ProfileImageUrl = await GetProfilePictureURLAsync(CurrentUser.GetId());
            }
        }
    }

    /// <summary>
    /// Builds a relative API path from the Guid in its default hyphenated form, i.e.
    /// api/account/profile-picture-file/ followed by the 36-character Guid; virtual so a subclass
    /// can return another URL or null.
    /// </summary>
    protected virtual Task<string?> GetProfilePictureURLAsync(Guid userId)
    {
        return Task.FromResult($"api/account/profile-picture-file/{userId}")!;
    }

    /// <summary>
    /// Sequence numbers are fixed per call site so the renderer can match frames between renders;
    /// loop bodies reuse the same numbers on each iteration.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lpx-mobile-navbar-container");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "lpx-mobile-navbar");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "lpx-mobile-nav-tab-left");
        builder.OpenElement(6, "ul");
        builder.AddAttribute(7, "class", "lpx-mobile-nav-tabs");
        // Each tab copies the menu item's id, url, target and CSS class onto its link and prefixes
        // the item's icon class with menu-item-icon.
        if (SelectedMenuItems != null)
        {
            foreach (var selectedItem in SelectedMenuItems)
            {
                var menuItem = selectedItem.MenuItem;
                builder.OpenElement(8, "li");
                builder.AddAttribute(9, "class", "lpx-mobile-nav-tab");
                builder.OpenElement(10, "a");
                builder.AddAttribute(11, "id", menuItem.ElementId);
                builder.AddAttribute(12, "href", menuItem.Url);
                builder.AddAttribute(13, "target", menuItem.Target);
                builder.AddAttribute(14, "class", "lpx-mobile-nav-item " + menuItem.CssClass);
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", "menu-item-icon " + menuItem.Icon);
                builder.AddAttribute(17, "aria-hidden", "true");
                builder.CloseElement();
                builder.AddMarkupContent(18, "\r\n\t\t\t\t\t\t\t\t");
                builder.OpenElement(19, "span");
                builder.AddAttribute(20, "class", "mobile-item-text");
                builder.AddContent(21, menuItem.DisplayName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n\r\n\t\t\t");
        // The hamburger's toggle value routes pairs with the panel list marked
        // data-lpx-mobile-menu routes further down, which holds the full main menu.
        builder.AddMarkupContent(23, "<div class=\"lpx-mobile-nav-tab-center\"><a href=\"javascript:void(0)\" class=\"lpx-mobile-hamburger\" data-lpx-mobile-menu-toggle=\"routes\"><span class=\"hamburger-icon\" aria-hidden=\"true\"><span class=\"icon-part\"></span>\r\n\t\t\t\t\t\t<span class=\"icon-part\"></span>\r\n\t\t\t\t\t\t<span class=\"icon-part\"></span>\r\n\t\t\t\t\t\t<span class=\"icon-part\"></span>\r\n\t\t\t\t\t\t<span class=\"icon-part\"></span>\r\n\t\t\t\t\t\t<span class=\"icon-part\"></span></span></a></div>\r\n\r\n\t\t\t");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "lpx-mobile-nav-tab-right");
        builder.OpenElement(26, "ul");
        builder.AddAttribute(27, "class", "lpx-mobile-nav-tabs");
        builder.OpenElement(28, "li");
        builder.AddAttribute(29, "class", "lpx-mobile-nav-tab");
        builder.OpenElement(30, "a");
        builder.AddAttribute(31, "class", "lpx-mobile-nav-item");
        // The settings value pairs with the panel list that holds MobileGeneralSettings.
        builder.AddAttribute(32, "data-lpx-mobile-menu-toggle", "settings");
        builder.AddMarkupContent(33, "<i class=\"menu-item-icon bi bi-gear-wide-connected\" aria-hidden=\"true\"></i>\r\n\t\t\t\t\t\t\t");
        builder.OpenElement(34, "span");
        builder.AddAttribute(35, "class", "mobile-item-text");
        builder.AddContent(36, L["Settings"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n\t\t\t\t\t");
        builder.OpenElement(38, "li");
        builder.AddAttribute(39, "class", "lpx-mobile-nav-tab");
        // AuthorizeView chooses between the two fragments from the authentication state, so the
        // last tab is either the avatar or the login link.
        builder.OpenComponent<AuthorizeView>(40);
        builder.AddAttribute(41, "Authorized", new RenderFragment<AuthenticationState>(AuthorizedContent));
        builder.AddAttribute(55, "NotAuthorized", new RenderFragment<AuthenticationState>(NotAuthorizedContent));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(63, "\r\n\r\n\t");

        // The panel starts with the hidden class and each of its three lists with d-none, so
        // nothing in it shows by default.
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "lpx-mobile-menu hidden");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "lpx-logo-container");
        // With CurrentStyle "light" the light logo becomes the :root default; with "dark", "dim"
        // or null the reverse logo does.
        var logoUrl = CurrentStyle == "light" ? BrandingProvider.LogoUrl : BrandingProvider.LogoReverseUrl;
        if (!string.IsNullOrWhiteSpace(logoUrl))
        {
            var rootStyle = ":root {--lpx-logo:url('" + logoUrl + "')}";
            builder.OpenElement(68, "style");
            builder.AddContent(69, new MarkupString(rootStyle));
            builder.CloseElement();
        }
        // The rules below set the variable on elements under an lpx-theme-light, -dark or -dim
        // class, so inside those the theme's logo overrides the :root default through inheritance.
        if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
        {
            var lightStyle = ":root .lpx-theme-light{--lpx-logo:url('" + BrandingProvider.LogoUrl + "')}";
            builder.OpenElement(70, "style");
            builder.AddContent(71, new MarkupString(lightStyle));
            builder.CloseElement();
        }
        // Dark and dim themes share the reverse logo.
        if (!string.IsNullOrWhiteSpace(BrandingProvider.LogoReverseUrl))
        {
            var darkStyle = ":root .lpx-theme-dark,:root .lpx-theme-dim{--lpx-logo:url('" + BrandingProvider.LogoReverseUrl + "')}";
            builder.OpenElement(72, "style");
            builder.AddContent(73, new MarkupString(darkStyle));
            builder.CloseElement();
        }
        builder.OpenElement(74, "a");
        builder.AddAttribute(75, "href");
        builder.AddMarkupContent(76, "<div class=\"lpx-brand-logo\"></div>");
        // The app name is shown as text only when no light logo URL is set, even if a reverse logo
        // exists.
        if (string.IsNullOrEmpty(BrandingProvider.LogoUrl))
        {
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "lpx-brand-name");
            builder.AddContent(79, BrandingProvider.AppName);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(80, "\r\n\t\t");

        builder.OpenElement(81, "ul");
        builder.AddAttribute(82, "class", "lpx-nav-menu d-none");
        builder.AddAttribute(83, "data-lpx-mobile-menu", "routes");
        // The full main menu lives here; the bar above shows at most two of its items.
        builder.OpenComponent<MainMenu>(84);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(85, "\r\n\r\n\t\t");

        builder.OpenElement(86, "ul");
        builder.AddAttribute(87, "class", "lpx-nav-menu d-none");
        builder.AddAttribute(88, "data-lpx-mobile-menu", "settings");
        builder.OpenComponent<MobileGeneralSettings>(89);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n\r\n\t\t");

        // The user list is built whatever the sign-in state, reading CurrentUser and CurrentTenant
        // directly rather than the AuthorizeView state.
        builder.OpenElement(91, "ul");
        builder.AddAttribute(92, "class", "lpx-nav-menu d-none");
        builder.AddAttribute(93, "data-lpx-mobile-menu", "user");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "d-flex ps-3 pe-3");
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "lpx-avatar me-2");
        builder.OpenElement(98, "img");
        builder.AddAttribute(99, "class", "lpx-avatar-img");
        builder.AddAttribute(100, "src", ProfileImageUrl);
        builder.AddAttribute(101, "alt", CurrentUser.UserName + " avatar");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(102, "\r\n\r\n\t\t\t\t");
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "d-flex flex-column");
        builder.AddAttribute(105, "style", "line-height: normal");
        builder.OpenElement(106, "span");
        builder.AddAttribute(107, "class", "lpx-context-menu-user-name");
        builder.AddContent(108, CurrentUser.Name);
        builder.AddContent(109, " ");
        builder.AddContent(110, CurrentUser.SurName);
        builder.CloseElement();
        // The tenant line appears only when a current tenant is available; otherwise only the name
        // and email are shown.
        if (CurrentTenant.IsAvailable)
        {
            builder.OpenElement(111, "span");
            builder.AddAttribute(112, "class", "lpx-context-menu-user-tenant");
            builder.AddContent(113, CurrentTenant.Name);
            builder.CloseElement();
        }
        builder.OpenElement(114, "span");
        builder.AddAttribute(115, "class", "lpx-context-menu-user-email");
        builder.AddContent(116, CurrentUser.Email);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Items whose component type derives from ComponentBase render as that component; all
        // others, including items with no component type, render as links.
        if (UserMenu != null)
        {
            foreach (var userMenuItem in UserMenu.Items)
            {
                var componentType = userMenuItem.GetComponentTypeOrDefault();
                if (componentType != null && typeof(ComponentBase).IsAssignableFrom(componentType))
                {
                    builder.OpenComponent<DynamicComponent>(117);
                    builder.AddComponentParameter(118, "Type", componentType);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenElement(119, "li");
                    builder.AddAttribute(120, "class", "outer-menu-item");
                    builder.OpenElement(121, "a");
                    builder.AddAttribute(122, "class", "lpx-menu-item-link lpx-menu-item " + userMenuItem.CssClass);
                    // A leading ~ is stripped, so ~/account/manage becomes /account/manage; a null
                    // Url stays null through the conditional access.
                    builder.AddAttribute(123, "href", userMenuItem.Url?.TrimStart('~'));
                    builder.AddAttribute(124, "target", userMenuItem.Target);
                    builder.AddAttribute(125, "id", userMenuItem.ElementId);
                    builder.OpenElement(126, "span");
                    builder.AddAttribute(127, "class", "lpx-menu-item-icon");
                    builder.OpenElement(128, "i");
                    builder.AddAttribute(129, "class", "lpx-icon " + userMenuItem.Icon);
                    builder.AddAttribute(130, "aria-hidden", "true");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(131, "\r\n\r\n\t\t\t\t\t\t\t\t");
                    builder.OpenElement(132, "span");
                    builder.AddAttribute(133, "class", "lpx-menu-item-text hidden-in-hover-trigger");
                    builder.AddContent(134, userMenuItem.DisplayName);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }

        // Each toolbar item renders its ComponentType dynamically, main items first and then
        // mobile ones; the null check covers a render before initialization finishes.
        if (Toolbar != null)
        {
            foreach (var toolbarItem in Toolbar.Items)
            {
                builder.OpenComponent<DynamicComponent>(135);
                builder.AddComponentParameter(136, "Type", toolbarItem.ComponentType);
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The AuthenticationState argument is not used; the fragment reads CurrentUser and
    /// ProfileImageUrl from the component instead.
    /// </summary>
    private RenderFragment AuthorizedContent(AuthenticationState context)
    {
        return BuildAuthorizedContent;
    }

    private void BuildAuthorizedContent(RenderTreeBuilder builder)
    {
        // The avatar tab carries the user toggle value, pairing it with the user panel list, and
        // shows the user name as its caption.
        builder.OpenElement(42, "a");
        builder.AddAttribute(43, "class", "lpx-mobile-nav-item");
        builder.AddAttribute(44, "data-lpx-mobile-menu-toggle", "user");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "lpx-avatar");
        builder.OpenElement(47, "img");
        builder.AddAttribute(48, "class", "lpx-avatar-img");
        builder.AddAttribute(49, "src", ProfileImageUrl);
        builder.AddAttribute(50, "alt", CurrentUser.UserName + " avatar");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n\r\n\t\t\t\t\t\t\t\t\t");
        builder.OpenElement(52, "span");
        builder.AddAttribute(53, "class", "mobile-item-text");
        builder.AddContent(54, CurrentUser.UserName);
        builder.CloseElement();
        builder.CloseElement();
    }

    private RenderFragment NotAuthorizedContent(AuthenticationState context)
    {
        return BuildNotAuthorizedContent;
    }

    private void BuildNotAuthorizedContent(RenderTreeBuilder builder)
    {
        // Anonymous users get a link to LoginLink with the localized Login caption and a person
        // icon.
        builder.OpenElement(56, "a");
        builder.AddAttribute(57, "href", LoginLink);
        builder.AddAttribute(58, "class", "lpx-mobile-nav-item");
        builder.AddMarkupContent(59, "<i class=\"menu-item-icon bi bi-person-fill\" aria-hidden=\"true\"></i>\r\n\t\t\t\t\t\t\t\t\t");
        builder.OpenElement(60, "span");
        builder.AddAttribute(61, "class", "mobile-item-text");
        builder.AddContent(62, L["Login"].Value);
        builder.CloseElement();
        builder.CloseElement();
    }
}
