/*
 * Exercises the theme's edge rules through bUnit: how the menu model activates items and reports
 * changes, how the ApplicationLayout setting picks a layout, when the content toolbar renders
 * nothing, main-menu selection and rebuild, the mobile navbar for anonymous and signed-in users,
 * and dark mode from a cookie and a JS callback. Each test runs in its own ThemeTestBase context.
 * Configuration entries, cookies, contributors and claims a test sets therefore reach only that
 * test. They are set before the service or component that reads them is first resolved or
 * rendered.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Security;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.Security.Claims;
using Volo.Abp.UI.Navigation;
using SideMenuNavigation = Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Tests;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : ThemeTestBase
{
    [Fact]
    public async Task Menu_model_activates_an_item_with_its_ancestors_and_raises_StateChanged_only_on_a_change()
    {
        // The counter is attached before any call, so it counts every StateChanged raised by the
        // calls below.
        var menu = await GetService<MainMenuProvider>().GetMenuAsync();
        var changes = 0;
        menu.StateChanged += (_, _) => changes++;
        var products = menu.Items.Single(i => i.MenuItem.Name == "Products");
        var music = products.Items.Single(i => i.MenuItem.Name == "Music");
        var dashboard = menu.Items.Single(i => i.MenuItem.Name == "Dashboard");

        // Top-level items have depth 0, a child is one deeper, and the child links back to its
        // parent.
        Assert.Equal((0, 1, products), (products.Depth, music.Depth, music.Parent));
        menu.Activate(music);
        Assert.True(music.IsActive && products.IsActive && products.IsOpen);
        // Activating an item that is already active changes nothing, so the count stays at 1 from
        // the first activation.
        menu.Activate(music);
        Assert.Equal(1, changes);

        // Products was opened by activating its child, so one toggle closes it and counts as a
        // second change.
        menu.ToggleOpen(products);
        Assert.False(products.IsOpen);
        Assert.Equal(2, changes);

        // Activating another top-level item clears the old active child and its ancestor, all in
        // one notification, which is change three.
        menu.Activate(dashboard);
        Assert.True(dashboard.IsActive);
        Assert.False(music.IsActive || products.IsActive);
        Assert.Equal(3, changes);
    }

    /// <summary>
    /// The layout name passed in is the same for every case, so only the setting decides the
    /// result: unknown values and null fall back to SideMenuLayout.
    /// </summary>
    [Theory]
    [InlineData("LeftMenu", typeof(SideMenuLayout))]
    [InlineData("TopMenu", typeof(TopMenuLayout))]
    [InlineData("PublicWebsite", typeof(DefaultLayout))]
    [InlineData("None", typeof(SideMenuLayout))]
    [InlineData("Sideways", typeof(SideMenuLayout))]
    [InlineData(null, typeof(SideMenuLayout))]
    public void Options_manager_maps_each_application_layout_setting(string? setting, Type layout)
    {
        Configuration["Settings:Volo.Abp.LeptonXTheme.ApplicationLayout"] = setting;

        Assert.Equal(layout, GetService<ITheme>().GetLayout("Public"));
    }

    [Fact]
    public void Options_manager_keeps_the_options_layout_when_no_module_defines_the_setting()
    {
        // A second context that loads only the theme module, so the setting is not defined; it is
        // disposed at the end of the test.
        using var context = new UndefinedSettingContext();

        // Even "TopMenu" yields the side menu here, since an undefined setting leaves the options'
        // layout in place.
        Assert.Equal(typeof(SideMenuLayout), context.GetLayout("TopMenu"));
    }

    /// <summary>
    /// One case turns the toolbar on with no title; the other sets a title but turns the toolbar
    /// off.
    /// </summary>
    [Theory]
    [InlineData(true, null)]
    [InlineData(false, "Books")]
    public void Content_toolbar_renders_nothing_without_title_and_items_or_with_ShowToolbar_off(bool showToolbar, string? title)
    {
        var pageLayout = GetService<PageLayout>();
        pageLayout.ShowToolbar = showToolbar;
        pageLayout.Title = title;

        Assert.Empty(Render<ContentToolbar>().Markup);
    }

    [Fact]
    public async Task Main_menu_selects_the_item_that_PageLayout_names_and_is_rebuilt_on_configuration_change()
    {
        var menu = Render<SideMenuNavigation.MainMenu>();

        // The change runs on the renderer's dispatcher so the menu can re-render in response to
        // it.
        await menu.InvokeAsync(() => GetService<PageLayout>().MenuItemName = "Users");
        // Exactly one link is selected, the one PageLayout names.
        Assert.Equal(["Users"], menu.FindAll("a.selected .lpx-menu-item-text").Select(e => e.TextContent));

        // This contributor is added after the first render, so "Reports" can only show up once the
        // menu is rebuilt.
        GetService<IOptions<AbpNavigationOptions>>().Value.MenuContributors.Add(new DelegateMenuContributor(m => m.Items.Add(new ApplicationMenuItem("Reports", "Reports", "/reports"))));
        await menu.InvokeAsync(GetService<ApplicationConfigurationChangedService>().NotifyChanged);
        // The rebuild finishes asynchronously, so the assertion is retried until the markup
        // catches up.
        menu.WaitForAssertion(() => Assert.Contains("Reports", menu.Markup));
    }

    [Fact]
    public void Main_menu_draws_a_parent_by_its_component_and_a_click_on_it_toggles_the_children()
    {
        // Added after the module's contributor, so it runs after FillMenu and finds "Products";
        // MudText renders as a p.mud-typography element.
        GetService<IOptions<AbpNavigationOptions>>().Value.MenuContributors.Add(new DelegateMenuContributor(m => m.Items.Single(i => i.Name == "Products").ComponentType = typeof(MudText)));

        var menu = Render<SideMenuNavigation.MainMenu>();

        // Children start collapsed, and each click on the parent's component flips that state.
        Assert.Contains("collapsed", menu.Find(".lpx-inner-menu").ClassName);
        menu.Find("li.outer-menu-item p.mud-typography").Click();
        Assert.DoesNotContain("collapsed", menu.Find(".lpx-inner-menu").ClassName);
        menu.Find("li.outer-menu-item p.mud-typography").Click();
        Assert.Contains("collapsed", menu.Find(".lpx-inner-menu").ClassName);
    }

    [Fact]
    public async Task Mobile_navbar_anonymous_shows_a_login_link_and_a_navigation_closes_the_open_panel()
    {
        var navbar = Render<SideMenuNavigation.MobileNavbar>();

        // Anonymous users get a relative login link and no avatar tab.
        Assert.Equal("account/login", navbar.Find("a.lpx-mobile-nav-item[href='account/login']").GetAttribute("href"));
        Assert.Empty(navbar.FindAll(".lpx-mobile-nav-item .lpx-avatar"));
        // The menu tab is the anchor without an href that holds the list icon; clicking it shows
        // the routes panel.
        navbar.Find(".lpx-mobile-nav-tab a:not([href]) .bi-list").ParentElement!.Click();
        Assert.DoesNotContain("d-none", navbar.Find("[data-lpx-mobile-menu=routes]").ClassName);

        // A navigation while the panel is open hides the mobile menu again.
        await navbar.InvokeAsync(() => GetService<NavigationManager>().NavigateTo("/dashboard"));
        Assert.Contains("hidden", navbar.Find(".lpx-mobile-menu").ClassName);
    }

    [Fact]
    public void Mobile_navbar_signed_in_shows_the_user_tenant_user_menu_and_toolbar_items_but_the_user_menu_item()
    {
        // The user name "ada" comes from SetAuthorized, while the name, surname, email and tenant
        // come from the claims.
        Authorization.SetAuthorized("ada");
        Authorization.SetClaims(new Claim(ClaimTypes.NameIdentifier, Guid.NewGuid().ToString()), new Claim(ClaimTypes.GivenName, "Ada"),
            new Claim(ClaimTypes.Surname, "Lovelace"), new Claim(ClaimTypes.Email, "ada@example.com"),
            new Claim(AbpClaimTypes.TenantId, Guid.NewGuid().ToString()), new Claim(AbpClaimTypes.TenantName, "Acme"));
        // A toolbar item of the user-menu type, whose marker span must not appear in the user
        // panel.
        GetService<IOptions<AbpToolbarOptions>>().Value.Contributors.Add(new DelegateToolbarContributor(t => t.Items.Add(new ToolbarItem(typeof(MainHeaderToolbarUserMenu)))));

        var navbar = Render<SideMenuNavigation.MobileNavbar>();

        var userTab = navbar.Find(".lpx-mobile-nav-item .lpx-avatar").ParentElement!;
        userTab.Click();
        var panel = navbar.Find("[data-lpx-mobile-menu=user]");
        Assert.DoesNotContain("d-none", panel.ClassName);
        // The tab shows the user name, not the given name.
        Assert.Equal("ada", userTab.QuerySelector(".mobile-item-text")!.TextContent);
        Assert.StartsWith("api/account/profile-picture-file/", panel.QuerySelector(".lpx-avatar-img")!.GetAttribute("src"));
        Assert.Equal("Ada Lovelace", panel.QuerySelector(".lpx-context-menu-user-name")!.TextContent);
        Assert.Equal("Acme", panel.QuerySelector(".lpx-context-menu-user-tenant")!.TextContent);
        Assert.Equal("ada@example.com", panel.QuerySelector(".lpx-context-menu-user-email")!.TextContent);
        // The selector matches the Account item by its id or by its link.
        Assert.Equal("/account/manage", panel.QuerySelector("a#Account, a[href='/account/manage']")!.GetAttribute("href"));
        Assert.Single(panel.QuerySelectorAll(".lpx-general-settings"));
        // Toolbar items are listed, but this user-menu type is left out.
        Assert.Empty(panel.QuerySelectorAll(".user-menu-toolbar-item"));
    }

    [Fact]
    public async Task Layout_dark_mode_follows_the_stored_style_and_the_theme_callback()
    {
        // The stored style arrives as a request cookie before the layout renders.
        SetCookie("lpx-style=dark");

        var layout = Render<TopMenuLayout>(p => p.Add(x => x.Body, Body));

        Assert.True(layout.FindComponent<MudThemeProvider>().Instance.IsDarkMode);
        // The callback registers asynchronously after render, so invocations are polled on the
        // dispatcher for up to five seconds.
        Assert.True(SpinWait.SpinUntil(() => layout.InvokeAsync(() => JSInterop.Invocations.Any(i => i.Identifier == "abpMudBlazorLeptonX.registerThemeCallback")).GetAwaiter().GetResult(), TimeSpan.FromSeconds(5)));
        // The call's single argument is the layout's .NET reference, which JS would call back.
        var callback = (DotNetObjectReference<TopMenuLayout>)JSInterop.VerifyInvoke("abpMudBlazorLeptonX.registerThemeCallback").Arguments.Single()!;
        // Calling the callback as JS would with false switches the provider to light mode.
        await layout.InvokeAsync(() => callback.Value.OnLeptonXThemeChanged(false));
        Assert.False(layout.FindComponent<MudThemeProvider>().Instance.IsDarkMode);
    }

    /// <summary>
    /// Marks the toolbar item with a span class so tests can detect whether it was rendered.
    /// </summary>
    public class MainHeaderToolbarUserMenu : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<span class=\"user-menu-toolbar-item\"></span>");
        }
    }

    /// <summary>
    /// Loads ThemeOnlyTestModule instead of TestModule, leaving out the module that defines the
    /// layout setting.
    /// </summary>
    private sealed class UndefinedSettingContext() : ThemeTestBase(typeof(ThemeOnlyTestModule))
    {
        public Type? GetLayout(string setting)
        {
            Configuration["Settings:Volo.Abp.LeptonXTheme.ApplicationLayout"] = setting;
            return GetService<ITheme>().GetLayout("Application");
        }
    }
}
