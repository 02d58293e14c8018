/*
 * Builds the bUnit host that each theme test runs in. It sets up loose JS interop, a fake
 * authorization state and MudBlazor services, builds IConfiguration from the mutable Configuration
 * dictionary, and loads the ABP modules from a startup module. ThemeOnlyTestModule fills the user
 * menu and every other menu with fixed items. TestModule adds the LeptonX management shared module
 * on top. The delegate contributors let tests append their own menu or toolbar changes after
 * loading.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.LeptonXTheme.Management.Domain.Shared;
using Volo.Abp.Modularity;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Tests;

/// <summary>The host's part for the tests: configuration, user, menus and toolbars, with the theme's module loaded by the loader.</summary>
public abstract class ThemeTestBase : BunitContext
{
    /// <summary>
    /// Tests add or overwrite entries before IConfiguration is first resolved, since the factory
    /// reads this dictionary only then.
    /// </summary>
    protected Dictionary<string, string?> Configuration { get; } = new() { ["Branding:AppName"] = "Test App" };

    protected BunitAuthorizationContext Authorization { get; }

    protected ThemeTestBase(Type? startupModule = null)
    {
        // In loose mode, JS calls that no test has set up return defaults instead of failing, and
        // they are still recorded for later checks.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Authorization = AddAuthorization();
        Services.AddSingleton<IConfiguration>(_ => new ConfigurationBuilder().AddInMemoryCollection(Configuration).Build());
        Services.AddMudServices();
        // Falls back to TestModule, which also brings in the module that defines the layout
        // setting.
        AbpModuleLoader.Load(Services, startupModule ?? typeof(TestModule));
    }

    protected static RenderFragment Body => builder => builder.AddMarkupContent(0, "<p id=\"page-body\">Page body</p>");

    /// <summary>
    /// Replaces any earlier HttpContext on the accessor with a new one that carries just this
    /// cookie header.
    /// </summary>
    protected void SetCookie(string cookie)
    {
        var context = new DefaultHttpContext();
        context.Request.Headers.Cookie = cookie;
        Services.GetRequiredService<IHttpContextAccessor>().HttpContext = context;
    }

    protected override void Dispose(bool disposing)
    {
        // The disposing path goes through DisposeAsync and returns, skipping the synchronous base
        // disposal.
        if (disposing)
        {
            // MudBlazor's services only dispose asynchronously.
            DisposeAsync().AsTask().GetAwaiter().GetResult();
            return;
        }

        base.Dispose(disposing);
    }

    protected T GetService<T>() where T : notnull => Services.GetRequiredService<T>();
}

[DependsOn(typeof(AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule), typeof(LeptonXThemeManagementDomainSharedModule))]
public class TestModule : ThemeOnlyTestModule;

[DependsOn(typeof(AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule))]
public class ThemeOnlyTestModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registered at load, so contributors that tests add later run after FillMenu and see its
        // items.
        Configure<AbpNavigationOptions>(options => options.MenuContributors.Add(new DelegateMenuContributor(FillMenu)));
    }

    private static void FillMenu(ApplicationMenu menu)
    {
        // The user menu gets only the Account item; every other menu gets the main tree below.
        if (menu.Name == StandardMenus.User)
        {
            menu.Items.Add(new ApplicationMenuItem("Account", "My account", "/account/manage", "bi bi-person"));
            return;
        }

        menu.Items.Add(new ApplicationMenuItem("Home", "Home", "/", "bi bi-house"));
        // Products has no URL and holds two children, which makes it a parent.
        var products = new ApplicationMenuItem("Products", "Products", icon: "bi bi-box");
        products.Items.Add(new ApplicationMenuItem("Books", "Books", "/products/books"));
        products.Items.Add(new ApplicationMenuItem("Music", "Music", "/products/music"));
        menu.Items.Add(products);
        menu.Items.Add(new ApplicationMenuItem("Dashboard", "Dashboard", "/dashboard", "bi bi-speedometer"));
        menu.Groups.Add(new ApplicationMenuGroup("Administration"));
        // Users is placed in the Administration group declared just above.
        menu.Items.Add(new ApplicationMenuItem("Users", "Users", "/admin/users", "bi bi-people") { GroupName = "Administration" });
    }
}

/// <summary>
/// Runs the given action on the menu being built, completing synchronously.
/// </summary>
public class DelegateMenuContributor(Action<ApplicationMenu> configure) : IMenuContributor
{
    public Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        configure(context.Menu);
        return Task.CompletedTask;
    }
}

/// <summary>
/// Runs the given action on the toolbar being built, completing synchronously.
/// </summary>
public class DelegateToolbarContributor(Action<Toolbar> configure) : IToolbarContributor
{
    public Task ConfigureToolbarAsync(IToolbarConfigurationContext context)
    {
        configure(context.Toolbar);
        return Task.CompletedTask;
    }
}
