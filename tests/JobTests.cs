/*
 * bUnit tests, one for each job of the theme. Each test resolves services or renders a component
 * through ThemeTestBase and asserts on the markup or options that result. Inputs are set before
 * rendering through the Configuration dictionary, cookies set with SetCookie, NavigationManager or
 * registered options. Clicks go through bUnit's event dispatch, and browser script calls are
 * checked on its JSInterop mock.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.LeptonX.Shared;
using SideMenuNavigation = Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;
using TopMenuHeader = Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Tests;

/// <summary>One test for each job of the theme.</summary>
public class JobTests : ThemeTestBase
{
    /// <summary>
    /// Checks the module's registrations: the default theme, the router assembly, the Main toolbar
    /// item, the four styles, the page header flags and the options manager.
    /// </summary>
    [Fact]
    public async Task Module_registers_the_theme_router_toolbar_styles_and_options()
    {
        var theming = GetService<IOptions<AbpThemingOptions>>().Value;
        Assert.Equal(MudBlazorLeptonXTheme.Name, theming.DefaultThemeName);
        // The default theme name must map to a type in Themes, and resolving that type must give
        // the theme itself, so the theme is both listed and registered in the container.
        Assert.IsType<MudBlazorLeptonXTheme>(GetService<IServiceProvider>().GetService(theming.Themes[theming.DefaultThemeName!]));
        Assert.Contains(typeof(MudBlazorLeptonXTheme).Assembly, GetService<IOptions<AbpRouterOptions>>().Value.AdditionalAssemblies);
        var main = await GetService<IToolbarManager>().GetAsync(StandardToolbars.Main);
        Assert.Contains(main.Items, item => item.ComponentType == typeof(GeneralSettings));
        // Assert.Equal compares the keys as an ordered sequence, so the styles must enumerate as
        // light, dim, dark, system.
        Assert.Equal(["light", "dim", "dark", "system"], GetService<IOptions<LeptonXThemeOptions>>().Value.Styles.Keys);
        var pageHeader = GetService<IOptions<PageHeaderOptions>>().Value;
        // The single assertion is over the OR, so it fails if any one of the three flags is still
        // true.
        Assert.False(pageHeader.RenderPageTitle || pageHeader.RenderBreadcrumbs || pageHeader.RenderToolbar);
        // IOptions of the Blazor options must resolve to the manager type itself, not to the
        // default options wrapper.
        Assert.IsType<MudBlazorLeptonXThemeBlazorOptionsManager>(GetService<IOptions<MudBlazorLeptonXThemeBlazorOptions>>());
    }

    [Fact]
    public void Layout_choice_follows_the_ApplicationLayout_setting()
    {
        // The layout setting is set through configuration before the theme is resolved. TopMenu
        // must then pick TopMenuLayout for both the Application and the Account names.
        Configuration["Settings:Volo.Abp.LeptonXTheme.ApplicationLayout"] = "TopMenu";
        var theme = GetService<ITheme>();

        Assert.Equal(typeof(TopMenuLayout), theme.GetLayout("Application"));
        Assert.Equal(typeof(TopMenuLayout), theme.GetLayout("Account"));
        // An unknown name with fallbackToDefault false must give NullLayout, not null and not the
        // default layout.
        Assert.Equal(typeof(NullLayout), theme.GetLayout("Other", fallbackToDefault: false));
    }

    [Fact]
    public void Side_menu_layout_shows_branding_menu_toolbar_body_footer_and_mobile_navbar()
    {
        // A closed side-menu cookie is expected to leave exactly the class hover-trigger on the
        // wrapper, because ClassName is compared whole.
        SetCookie("lpx-side-menu-state=closed");

        var layout = Render<SideMenuLayout>(p => p.Add(x => x.Body, Body));

        Assert.Equal("hover-trigger", layout.Find("#lpx-wrapper").ClassName);
        Assert.NotNull(layout.FindComponent<MudBlazor.MudThemeProvider>());
        Assert.Equal("Test App", layout.Find(".lpx-sidebar .lpx-brand-name").TextContent);
        // TextContent includes nested items, so only the first trimmed line names each li. The
        // expected list covers every li matched under the sidebar menu, in document order.
        Assert.Equal(["Home", "Products", "Dashboard", "Administration", "Users"],
            layout.FindAll(".lpx-sidebar .lpx-nav-menu > li").Select(li => li.TextContent.Trim().Split('\n')[0].Trim()));
        // Single fails on zero or on several matches, so each of these parts must appear exactly
        // once.
        Assert.Single(layout.FindAll(".lpx-toolbar-container .lpx-general-settings"));
        Assert.Single(layout.FindAll(".lpx-content #page-body"));
        Assert.Single(layout.FindAll("footer .lpx-footbar"));
        Assert.Single(layout.FindAll(".lpx-mobile-navbar"));
    }

    [Fact]
    public void Top_menu_layout_shows_the_page_under_a_top_header_with_the_container_width()
    {
        var layout = Render<TopMenuLayout>(p => p.Add(x => x.Body, Body));

        // The wrapper's whole class must equal the configured ContainerWidth, which defaults to
        // lpx-container-full.
        Assert.Equal(GetService<IOptions<LeptonXThemeOptions>>().Value.ContainerWidth, layout.Find("#lpx-wrapper").ClassName);
        Assert.Equal("Test App", layout.Find("header .lpx-header-top .lpx-brand-name").TextContent);
        Assert.Single(layout.FindAll("header .lpx-header-top .lpx-general-settings"));
        // The bottom header row must hold four top-level menu items.
        Assert.Equal(4, layout.FindAll("header .lpx-header-bottom .lpx-nav-menu > li.outer-menu-item").Count);
        Assert.Single(layout.FindAll(".lpx-content #page-body"));
        Assert.Single(layout.FindAll(".lpx-footbar"));
    }

    [Fact]
    public void Public_website_layout_shows_the_dropdown_menu_body_landing_footer_and_mobile_navbar()
    {
        var layout = Render<DefaultLayout>(p => p.Add(x => x.Body, Body));

        // The first dropdown li in the header is expected to be Products, with Books and Music as
        // its children.
        var dropdown = layout.Find("header li.dropdown");
        Assert.Equal("Products", dropdown.QuerySelector("a[data-bs-toggle=dropdown]")!.TextContent);
        Assert.Equal(["Books", "Music"], dropdown.QuerySelectorAll(".dropdown-menu .lpx-menu-item-text").Select(e => e.TextContent));
        Assert.Single(layout.FindAll("header .lpx-general-settings"));
        // The brand link must carry an empty href attribute: GetAttribute would give null if the
        // attribute were absent, and that would fail too.
        Assert.Equal("", layout.Find("header a.text-decoration-none").GetAttribute("href"));
        Assert.Single(layout.FindAll(".lpx-content #page-body"));
        Assert.Single(layout.FindAll(".lpx-landing-footer"));
        // The order of the children matters: left, center and right tabs.
        Assert.Equal(["lpx-mobile-nav-tab-left", "lpx-mobile-nav-tab-center", "lpx-mobile-nav-tab-right"],
            layout.Find(".lpx-mobile-navbar").Children.Select(e => e.ClassName));
        // Order() sorts the toggle values, so the test does not depend on which tab comes first.
        Assert.Equal(["routes", "settings"],
            layout.FindAll(".lpx-mobile-navbar [data-lpx-mobile-menu-toggle]").Select(e => e.GetAttribute("data-lpx-mobile-menu-toggle")).Order());
    }

    [Fact]
    public void Main_menu_selects_the_current_page_and_toggles_a_parent_on_click()
    {
        // Navigation happens before rendering, so MainMenu can find the current page on its first
        // render. /products/music must select both the Music leaf and its Products parent.
        GetService<NavigationManager>().NavigateTo("/products/music");

        var menu = Render<SideMenuNavigation.MainMenu>();

        Assert.Equal(["Products", "Music"], menu.FindAll("a.selected .lpx-menu-item-text").Select(e => e.TextContent));
        Assert.DoesNotContain("collapsed", menu.Find(".lpx-inner-menu").ClassName);
        // The parent link has no href, which sets it apart from the leaf links. Activation opened
        // it, so the first click collapses the inner menu and the second reopens it.
        menu.Find("li.outer-menu-item > a.lpx-menu-item-link:not([href])").Click();
        Assert.Contains("collapsed", menu.Find(".lpx-inner-menu").ClassName);
        menu.Find("li.outer-menu-item > a.lpx-menu-item-link:not([href])").Click();
        Assert.DoesNotContain("collapsed", menu.Find(".lpx-inner-menu").ClassName);
    }

    [Fact]
    public void Content_toolbar_shows_the_title_and_the_page_toolbar_items_with_their_arguments()
    {
        // The toolbar renders before PageLayout changes, so the title and the item must arrive
        // through change notifications. WaitForAssertion retries until that re-render has landed.
        var toolbar = Render<ContentToolbar>();
        var pageLayout = GetService<PageLayout>();

        pageLayout.Title = "Books";
        // The argument dictionary is expected to reach the MudButton as its Class parameter, which
        // the selector button.new-book then finds.
        pageLayout.ToolbarItems.Add(new PageToolbarItem(typeof(MudBlazor.MudButton), new() { ["Class"] = "new-book" }));

        toolbar.WaitForAssertion(() => Assert.Equal("Books", toolbar.Find("h1.lpx-main-title").TextContent));
        Assert.Single(toolbar.FindAll("#AbpContentToolbar button.new-book"));
        var button = toolbar.FindComponent<MudBlazor.MudButton>().Instance;
        // After a forced re-render the same MudButton instance must still be there, showing that
        // the toolbar item is not recreated on each render.
        toolbar.Render();
        Assert.Same(button, toolbar.FindComponent<MudBlazor.MudButton>().Instance);
    }

    [Fact]
    public void Header_toolbar_shows_the_Main_and_LeptonXMain_items_in_their_order()
    {
        // Adds a contributor that puts a divider only on the LeptonXMain toolbar, with order -1.
        GetService<IOptions<AbpToolbarOptions>>().Value.Contributors.Add(new DelegateToolbarContributor(toolbar =>
        {
            if (toolbar.Name == "LeptonXMain")
            {
                toolbar.Items.Add(new ToolbarItem(typeof(MudBlazor.MudDivider), order: -1));
            }
        }));

        var header = Render<TopMenuHeader.MainHeaderToolbar>();

        var items = header.FindAll("#lpx-top-menu-right > div");
        // Exactly two items are expected: the divider, rendered as hr, first, then general
        // settings. This shows that both toolbars are merged and that the order -1 sorts ahead.
        Assert.Equal(2, items.Count);
        Assert.Single(items[0].QuerySelectorAll("hr"));
        Assert.Single(items[1].QuerySelectorAll(".lpx-general-settings"));
    }

    [Fact]
    public void General_settings_lists_the_styles_marks_the_selected_one_and_switches_on_pick()
    {
        // The cookie makes dark the selected style when the component initializes.
        SetCookie("lpx-style=dark");

        var settings = Render<GeneralSettings>();

        var items = settings.FindAll("a[data-lpx-style]");
        // The item texts come from the localized display names, in the order of the styles.
        Assert.Equal(["Light", "Dim", "Dark", "System"], items.Select(a => a.TextContent));
        Assert.Equal("lpx-icon bi bi-sun-fill", items[0].QuerySelector("i")!.ClassName);
        Assert.Equal("dark", settings.Find("a.selected").GetAttribute("data-lpx-style"));
        // Clicking Light must call the script once with the single argument "light" and then move
        // the selected class to the light item.
        items[0].Click();
        Assert.Equal("light", JSInterop.VerifyInvoke("abpMudBlazorLeptonX.switchStyle").Arguments.Single());
        Assert.Equal("light", settings.Find("a.selected").GetAttribute("data-lpx-style"));
    }

    [Fact]
    public void Mobile_navbar_shows_two_leaf_tabs_and_opens_and_closes_its_panels()
    {
        var navbar = Render<SideMenuNavigation.MobileNavbar>();

        // Links with an href other than the login link are the leaf tabs, and two are expected:
        // Home and Dashboard.
        Assert.Equal(["Home", "Dashboard"], navbar.FindAll(".lpx-mobile-nav-tab a[href]:not([href='account/login']) .mobile-item-text").Select(e => e.TextContent));
        // The gear icon's parent link opens the settings panel and leaves routes hidden. Clicking
        // it again hides the whole mobile menu.
        navbar.Find(".lpx-mobile-nav-tab a:not([href]) .bi-gear-wide-connected").ParentElement!.Click();
        Assert.DoesNotContain("d-none", navbar.Find("[data-lpx-mobile-menu=settings]").ClassName);
        Assert.Contains("d-none", navbar.Find("[data-lpx-mobile-menu=routes]").ClassName);
        // The settings panel must list all four style items.
        Assert.Equal(4, navbar.FindAll("[data-lpx-mobile-menu=settings] a[data-lpx-style]").Count);
        navbar.Find(".lpx-mobile-nav-tab a:not([href]) .bi-gear-wide-connected").ParentElement!.Click();
        Assert.Contains("hidden", navbar.Find(".lpx-mobile-menu").ClassName);
    }

    [Fact]
    public void Branding_shows_the_app_name_without_a_logo_and_the_logos_as_css_variables()
    {
        // With the configuration as it stands, only the app name is shown.
        Assert.Equal("Test App", Render<TopMenuHeader.MainHeaderBranding>().Find(".lpx-brand-name").TextContent);

        // The logo keys are set after the first render. The second render runs in a separate
        // context that copies this configuration, logo keys included.
        Configuration["Branding:LogoUrl"] = "/logo.svg";
        Configuration["Branding:LogoReverseUrl"] = "/logo-reverse.svg";
        using var withLogo = new BrandingContext(Configuration);
        var branding = withLogo.Render<TopMenuHeader.MainHeaderBranding>();

        Assert.Single(branding.FindAll(".lpx-brand-logo"));
        // Three style rules are expected, in order: the reverse logo as the root default, the
        // plain logo for the light theme, and the reverse logo again for dark and dim.
        Assert.Equal([":root {--lpx-logo:url('/logo-reverse.svg')}", ":root .lpx-theme-light{--lpx-logo:url('/logo.svg')}",
            ":root .lpx-theme-dark,:root .lpx-theme-dim{--lpx-logo:url('/logo-reverse.svg')}"], branding.FindAll("style").Select(s => s.TextContent));
    }

    /// <summary>
    /// A second test context whose constructor copies each given entry into its own Configuration,
    /// so it starts with the caller's settings.
    /// </summary>
    private sealed class BrandingContext : ThemeTestBase
    {
        public BrandingContext(Dictionary<string, string?> configuration)
        {
            foreach (var (key, value) in configuration)
            {
                Configuration[key] = value;
            }
        }
    }
}
