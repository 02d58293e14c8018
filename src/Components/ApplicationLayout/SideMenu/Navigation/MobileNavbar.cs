/*
 * Renders a mobile bottom navigation bar and the slide-up panel it controls. Initialization loads
 * the selected style, the user menu, the main toolbar plus mobile-only toolbar items, up to two
 * main-menu shortcuts and a profile picture URL. The render tree then uses that state. A single
 * private field, activeMenu, decides which of the three panels (routes, settings, user) is shown
 * and which tab gets the "active" class. Tab clicks change activeMenu through ToggleMenu, while
 * links, the logo and every navigation event reset it through CloseAllMenus, so at most one panel
 * is ever open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.LeptonX.Shared.Localization;
using Volo.Abp.MultiTenancy;
using Volo.Abp.UI.Navigation;
using Volo.Abp.Users;
using Volo.Abp;
using System;
using Volo.Abp.Ui.Branding;
using Volo.Abp.LeptonX.Shared;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;

public class MobileNavbar : ComponentBase, IDisposable
{
    [Inject] protected IStringLocalizer<LeptonXResource> L { get; set; } = default!;
    [Inject] protected IMenuManager MenuManager { get; set; } = default!;
    [Inject] protected ICurrentUser CurrentUser { get; set; } = default!;
    [Inject] protected ICurrentTenant CurrentTenant { get; set; } = default!;
    [Inject] protected MainMenuProvider MainMenuProvider { get; set; } = default!;
    [Inject] protected IOptions<MudBlazorLeptonXThemeBlazorOptions> Options { get; set; } = default!;
    [Inject] protected IToolbarManager ToolbarManager { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] private IBrandingProvider BrandingProvider { get; set; } = default!;
    /// <summary>
    /// Filled in SetMenuAndProfileAsync; stays null until initialization finishes, which is why the
    /// render loop checks it.
    /// </summary>
    protected ApplicationMenu? UserMenu { get; set; }
    /// <summary>
    /// Stays null for anonymous users or when the current user has no Id.
    /// </summary>
    protected string? ProfileImageUrl { get; set; }
    /// <summary>
    /// Holds the main-menu items shown as direct tabs ahead of the fixed Settings, user and Menu
    /// tabs; it is capped at two entries.
    /// </summary>
    protected List<MenuItemViewModel> SelectedMenuItems { get; set; } = [];
    /// <summary>
    /// Relative URL rendered as the login link's href for unauthenticated users; derived classes
    /// may override it.
    /// </summary>
    protected virtual string LoginLink => "account/login";
    protected Toolbar? Toolbar { get; set; }

    /// <summary>
    /// Compared with "light" when picking the logo URL at render time.
    /// </summary>
    private string? styleName;
    /// <summary>
    /// Single source of truth for which panel is open; None means the panel container gets the
    /// "hidden" class.
    /// </summary>
    private MobileMenuType activeMenu = MobileMenuType.None;


    protected bool IsRoutesMenuVisible => activeMenu == MobileMenuType.Routes;

    protected bool IsSettingsMenuVisible => activeMenu == MobileMenuType.Settings;

    protected bool IsUserMenuVisible => activeMenu == MobileMenuType.User;

    protected bool AnyMenuVisible => activeMenu != MobileMenuType.None;

    /// <summary>
    /// Subscribes synchronously so no navigation that happens during the async initialization below
    /// is missed; Dispose removes the handler.
    /// </summary>
    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        // The style is read before any await on menus, but it only affects which logo URL is
        // emitted.
        styleName = await LeptonXStyleProvider.GetSelectedStyleAsync();

        await Options.SetAsync();

        await SetMenuAndProfileAsync();
    }

    protected virtual async Task SetMenuAndProfileAsync()
    {
        // The Main toolbar and the "LeptonXMainMobile" toolbar are merged by appending the second
        // one's items to the first one's Items list, so every main toolbar item renders before
        // every mobile-only item in the user panel.
        UserMenu = await MenuManager.GetAsync(StandardMenus.User);
        Toolbar = await ToolbarManager.GetAsync(StandardToolbars.Main);
        var leptonXOnlyItems = await ToolbarManager.GetAsync("LeptonXMainMobile");
        Toolbar.Items.AddRange(leptonXOnlyItems.Items);

        var menu = await MainMenuProvider.GetMenuAsync();
        // Whatever the configured selector returns is truncated to its first two items; for
        // example, five selected items give two shortcut tabs.
        SelectedMenuItems = Options.Value.MobileMenuSelector(menu.Items.AsReadOnly()).Take(2).ToList();

        if (CurrentUser.IsAuthenticated)
        {
            // Both checks are needed because GetId is only called once Id is known to have a
            // value.
            if (CurrentUser.Id.HasValue)
            {
                ProfileImageUrl = await GetProfilePictureURLAsync(CurrentUser.GetId());
            }
        }
    }

    /// <summary>
    /// Builds a relative URL from the user id, for example a Guid g gives
    /// "api/account/profile-picture-file/g"; virtual so hosts can supply another source.
    /// </summary>
    protected virtual Task<string> GetProfilePictureURLAsync(Guid userId)
    {
        return Task.FromResult($"api/account/profile-picture-file/{userId}");
    }

    /// <summary>
    /// Runs on every navigation and closes any open panel. Because the event may not fire on the
    /// renderer's dispatcher, the re-render is routed through InvokeAsync.
    /// </summary>
    private async void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        CloseAllMenus();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Clicking the tab of the open panel closes it, and clicking another tab switches panels. For
    /// example, with Settings open, ToggleMenu(Settings) gives None and ToggleMenu(User) gives
    /// User.
    /// </summary>
    protected void ToggleMenu(MobileMenuType menuType)
    {
        activeMenu = activeMenu == menuType ? MobileMenuType.None : menuType;
        StateHasChanged();
    }


    protected void CloseAllMenus()
    {
        activeMenu = MobileMenuType.None;
        StateHasChanged();
    }

    /// <summary>
    /// Returns the utility class "d-none" for every panel except the active one, so all three panel
    /// lists stay in the DOM and only their visibility changes.
    /// </summary>
    protected string GetMenuCssClass(MobileMenuType menuType)
    {
        if (activeMenu != menuType)
            return "d-none";
        return "";
    }

    protected bool IsMenuActive(MobileMenuType menuType)
    {
        return activeMenu == menuType;
    }

    /// <summary>
    /// Lower-cases the enum name, for example MobileMenuType.Routes becomes "routes", for the
    /// data-lpx-mobile-menu attribute.
    /// </summary>
    protected string GetMenuDataAttribute(MobileMenuType menuType)
    {
        return menuType.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Unhooking the handler stops NavigationManager from calling into the component after it has
    /// been disposed.
    /// </summary>
    public void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
    }

    /// <summary>
    /// Sequence numbers are fixed literals because the renderer uses them to match elements between
    /// renders; inside loops the same numbers repeat for each item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lpx-mobile-navbar-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "lpx-mobile-navbar");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "lpx-mobile-nav-tab-container");
        builder.OpenElement(6, "ul");
        builder.AddAttribute(7, "class", "lpx-mobile-nav-tabs");

        // Each shortcut tab is a plain link that also closes any open panel when clicked. A
        // leading "~" is trimmed from the URL, so "~/books" becomes "/books".
        if (SelectedMenuItems != null)
        {
            foreach (var item in SelectedMenuItems)
            {
                builder.OpenElement(8, "li");
                builder.AddAttribute(9, "class", "lpx-mobile-nav-tab");
                builder.OpenElement(10, "a");
                builder.AddAttribute(11, "id", item.MenuItem.ElementId);
                builder.AddAttribute(12, "href", item.MenuItem.Url?.TrimStart('~'));
                builder.AddAttribute(13, "target", item.MenuItem.Target);
                builder.AddAttribute(14, "class", "lpx-mobile-nav-item " + item.MenuItem.CssClass);
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAllMenus));
                builder.OpenElement(16, "i");
                builder.AddAttribute(17, "class", "menu-item-icon " + item.MenuItem.Icon);
                builder.AddAttribute(18, "aria-hidden", "true");
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n");
                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "class", "mobile-item-text");
                builder.AddContent(22, item.MenuItem.DisplayName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        // The Settings tab toggles the settings panel and gets "active" while that panel is open.
        builder.OpenElement(23, "li");
        builder.AddAttribute(24, "class", "lpx-mobile-nav-tab");
        builder.OpenElement(25, "a");
        builder.AddAttribute(26, "class", "lpx-mobile-nav-item " + (IsMenuActive(MobileMenuType.Settings) ? "active" : ""));
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleMenu(MobileMenuType.Settings)));
        builder.AddMarkupContent(28, "<i class=\"menu-item-icon bi bi-gear-wide-connected\" aria-hidden=\"true\"></i>\n");
        builder.OpenElement(29, "span");
        builder.AddAttribute(30, "class", "mobile-item-text");
        builder.AddContent(31, L["Settings"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(32, "\n");

        builder.OpenElement(33, "li");
        builder.AddAttribute(34, "class", "lpx-mobile-nav-tab");
        // The user tab depends on authentication state. Only the Authorized fragment can open the
        // user panel; the NotAuthorized fragment shows a login link instead.
        builder.OpenComponent<AuthorizeView>(35);
        builder.AddAttribute(36, "Authorized", (RenderFragment<AuthenticationState>)(context => userBuilder =>
        {
            userBuilder.OpenElement(37, "a");
            userBuilder.AddAttribute(38, "class", "lpx-mobile-nav-item " + (IsMenuActive(MobileMenuType.User) ? "active" : ""));
            userBuilder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleMenu(MobileMenuType.User)));
            userBuilder.OpenElement(40, "div");
            userBuilder.AddAttribute(41, "class", "lpx-avatar");
            userBuilder.OpenElement(42, "img");
            userBuilder.AddAttribute(43, "class", "lpx-avatar-img");
            // ProfileImageUrl may still be null here if initialization has not finished or the
            // user has no Id.
            userBuilder.AddAttribute(44, "src", ProfileImageUrl);
            userBuilder.AddAttribute(45, "alt", CurrentUser.UserName + " avatar");
            userBuilder.CloseElement();
            userBuilder.CloseElement();
            userBuilder.AddMarkupContent(46, "\n");
            userBuilder.OpenElement(47, "span");
            userBuilder.AddAttribute(48, "class", "mobile-item-text");
            userBuilder.AddContent(49, CurrentUser.UserName);
            userBuilder.CloseElement();
            userBuilder.CloseElement();
        }));
        builder.AddAttribute(50, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => loginBuilder =>
        {
            loginBuilder.OpenElement(51, "a");
            loginBuilder.AddAttribute(52, "href", LoginLink);
            loginBuilder.AddAttribute(53, "class", "lpx-mobile-nav-item");
            loginBuilder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAllMenus));
            loginBuilder.AddMarkupContent(55, "<i class=\"menu-item-icon bi bi-person-fill\" aria-hidden=\"true\"></i>\n");
            loginBuilder.OpenElement(56, "span");
            loginBuilder.AddAttribute(57, "class", "mobile-item-text");
            loginBuilder.AddContent(58, L["Login"].Value);
            loginBuilder.CloseElement();
            loginBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(59, "\n");

        // The Menu tab toggles the routes panel, which hosts the full MainMenu component.
        builder.OpenElement(60, "li");
        builder.AddAttribute(61, "class", "lpx-mobile-nav-tab");
        builder.OpenElement(62, "a");
        builder.AddAttribute(63, "class", "lpx-mobile-nav-item " + (IsMenuActive(MobileMenuType.Routes) ? "active" : ""));
        builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleMenu(MobileMenuType.Routes)));
        builder.AddMarkupContent(65, "<i class=\"menu-item-icon bi bi-list\" aria-hidden=\"true\"></i>\n");
        builder.OpenElement(66, "span");
        builder.AddAttribute(67, "class", "mobile-item-text");
        builder.AddContent(68, L["Menu"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // These three closes end the tab list, the tab container and the navbar element, in that
        // order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(69, "\n");

        builder.OpenElement(70, "div");
        // The panel container is hidden unless one of the three panels is active; its children are
        // then filtered further by GetMenuCssClass.
        builder.AddAttribute(71, "class", "lpx-mobile-menu " + (AnyMenuVisible ? "" : "hidden"));

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "lpx-logo-container");

        // Picks the default logo by style: "light" uses LogoUrl and any other value uses
        // LogoReverseUrl. The theme-scoped rules that follow override the default per theme class.
        var logoUrl = styleName == "light" ? BrandingProvider.LogoUrl : BrandingProvider.LogoReverseUrl;
        if (!logoUrl.IsNullOrWhiteSpace())
        {
            var logoStyle = ":root {--lpx-logo:url('" + logoUrl + "')}";
            builder.OpenElement(74, "style");
            builder.AddContent(75, new MarkupString(logoStyle));
            builder.CloseElement();
        }

        // Applies only to elements under the lpx-theme-light class.
        if (!BrandingProvider.LogoUrl.IsNullOrEmpty())
        {
            var lightLogoStyle = ":root .lpx-theme-light{--lpx-logo:url('" + BrandingProvider.LogoUrl + "')}";
            builder.OpenElement(76, "style");
            builder.AddContent(77, new MarkupString(lightLogoStyle));
            builder.CloseElement();
        }

        // Applies to both the dark and the dim theme classes.
        if (!BrandingProvider.LogoReverseUrl.IsNullOrWhiteSpace())
        {
            var darkLogoStyle = ":root .lpx-theme-dark,:root .lpx-theme-dim{--lpx-logo:url('" + BrandingProvider.LogoReverseUrl + "')}";
            builder.OpenElement(78, "style");
            builder.AddContent(79, new MarkupString(darkLogoStyle));
            builder.CloseElement();
        }

        // The logo is drawn through CSS on the lpx-brand-logo div. The text app name is added only
        // when no LogoUrl is configured.
        builder.OpenElement(80, "a");
        builder.AddAttribute(81, "href", "");
        builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAllMenus));
        builder.AddMarkupContent(83, "<div class=\"lpx-brand-logo\"></div>");
        if (BrandingProvider.LogoUrl.IsNullOrEmpty())
        {
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "lpx-brand-name");
            builder.AddContent(86, BrandingProvider.AppName);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(87, "\n");

        // The routes panel uses the data attribute "routes" and is shown only when activeMenu is
        // Routes.
        builder.OpenElement(88, "ul");
        builder.AddAttribute(89, "class", "lpx-nav-menu " + GetMenuCssClass(MobileMenuType.Routes));
        builder.AddAttribute(90, "data-lpx-mobile-menu", GetMenuDataAttribute(MobileMenuType.Routes));
        builder.OpenComponent<MainMenu>(91);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(92, "\n");

        // The settings panel delegates its content to MobileGeneralSettings.
        builder.OpenElement(93, "ul");
        builder.AddAttribute(94, "class", "lpx-nav-menu " + GetMenuCssClass(MobileMenuType.Settings));
        builder.AddAttribute(95, "data-lpx-mobile-menu", GetMenuDataAttribute(MobileMenuType.Settings));
        builder.OpenComponent<MobileGeneralSettings>(96);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(97, "\n");

        // The user panel is rendered whether or not the user is authenticated; it only becomes
        // visible once ToggleMenu(User) has been called.
        builder.OpenElement(98, "ul");
        builder.AddAttribute(99, "class", "lpx-nav-menu " + GetMenuCssClass(MobileMenuType.User));
        builder.AddAttribute(100, "data-lpx-mobile-menu", GetMenuDataAttribute(MobileMenuType.User));

        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "d-flex ps-3 pe-3");
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "lpx-avatar me-2");
        builder.OpenElement(105, "img");
        builder.AddAttribute(106, "class", "lpx-avatar-img");
        builder.AddAttribute(107, "src", ProfileImageUrl);
        builder.AddAttribute(108, "alt", CurrentUser.UserName + " avatar");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(109, "\n");

        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "d-flex flex-column");
        builder.AddAttribute(112, "style", "line-height: normal");
        builder.OpenElement(113, "span");
        builder.AddAttribute(114, "class", "lpx-context-menu-user-name");
        builder.AddContent(115, CurrentUser.Name);
        builder.AddContent(116, " ");
        builder.AddContent(117, CurrentUser.SurName);
        builder.CloseElement();
        // The tenant line is emitted only when a tenant is available.
        if (CurrentTenant.IsAvailable)
        {
            builder.OpenElement(118, "span");
            builder.AddAttribute(119, "class", "lpx-context-menu-user-tenant");
            builder.AddContent(120, CurrentTenant.Name);
            builder.CloseElement();
        }
        builder.OpenElement(121, "span");
        builder.AddAttribute(122, "class", "lpx-context-menu-user-email");
        builder.AddContent(123, CurrentUser.Email);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Items that declare a component type deriving from ComponentBase are rendered through
        // DynamicComponent. Every other item becomes a link with icon and text, with a leading "~"
        // trimmed from its URL.
        if (UserMenu != null)
        {
            foreach (var menuItem in UserMenu.Items)
            {
                var componentType = menuItem.GetComponentTypeOrDefault();
                if (componentType != null && typeof(ComponentBase).IsAssignableFrom(componentType))
                {
                    builder.OpenComponent<DynamicComponent>(124);
                    builder.AddComponentParameter(125, "Type", componentType);
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenElement(126, "li");
                    builder.AddAttribute(127, "class", "outer-menu-item");
                    builder.OpenElement(128, "a");
                    builder.AddAttribute(129, "class", "lpx-menu-item-link lpx-menu-item " + menuItem.CssClass);
                    builder.AddAttribute(130, "href", menuItem.Url?.TrimStart('~'));
                    builder.AddAttribute(131, "target", menuItem.Target);
                    builder.AddAttribute(132, "id", menuItem.ElementId);
                    builder.OpenElement(133, "span");
                    builder.AddAttribute(134, "class", "lpx-menu-item-icon");
                    builder.OpenElement(135, "i");
                    builder.AddAttribute(136, "class", "lpx-icon " + menuItem.Icon);
                    builder.AddAttribute(137, "aria-hidden", "true");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(138, "\n");
                    builder.OpenElement(139, "span");
                    builder.AddAttribute(140, "class", "lpx-menu-item-text hidden-in-hover-trigger");
                    builder.AddContent(141, menuItem.DisplayName);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }

        // A divider separates the user menu items from the toolbar components.
        builder.AddMarkupContent(142, "<li><hr class=\"my-2\"></li>");

        if (Toolbar != null)
        {
            foreach (var toolbarItem in Toolbar.Items)
            {
                // Toolbar items are skipped by matching the component type's simple name, so
                // renaming that type would stop the skip.
                if (toolbarItem.ComponentType.Name == "MainHeaderToolbarUserMenu")
                {
                    continue;
                }

                builder.OpenElement(143, "div");
                builder.AddAttribute(144, "class", "outer-menu-item");
                builder.OpenComponent<DynamicComponent>(145);
                builder.AddComponentParameter(146, "Type", toolbarItem.ComponentType);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        // These three closes end the user panel list, the panel container and the outer container.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
