/*
 * Registers an ABP module whose only service setup adds one menu contributor to the navigation
 * options, and that contributor fills a menu each time one is built. The DependsOn list makes the
 * module loader configure the MudBlazor LeptonX theme module and the theme management module
 * before this one. The contributor branches on the menu's name. The user menu gets a single
 * account link. Any other menu gets home, dashboard, a products submenu and two administration
 * items.
 */
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;
using Volo.Abp.LeptonXTheme.Management.Domain.Shared;
using Volo.Abp.Modularity;
using Volo.Abp.UI.Navigation;

namespace MudBlazorLeptonXTheme.Example;

[DependsOn(typeof(AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule), typeof(LeptonXThemeManagementDomainSharedModule))]
public class ExampleModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpNavigationOptions>(options => options.MenuContributors.Add(new ExampleMenuContributor()));
    }
}

public class ExampleMenuContributor : IMenuContributor
{
    public Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        var menu = context.Menu;
        // Every registered contributor runs for every menu name that is requested, so this check
        // keeps the user menu free of the main menu's items, and the early return stops the
        // contributor there.
        if (menu.Name == StandardMenus.User)
        {
            menu.Items.Add(new ApplicationMenuItem("Account.Manage", "My account", "/account/manage", "bi bi-person-gear"));
            return Task.CompletedTask;
        }

        menu.Items.Add(new ApplicationMenuItem("Home", "Home", "/", "bi bi-house"));
        menu.Items.Add(new ApplicationMenuItem("Dashboard", "Dashboard", "/dashboard", "bi bi-speedometer2"));
        // Built with no URL so that it acts as a parent; the two children added below make its
        // IsLeaf false.
        var products = new ApplicationMenuItem("Products", "Products", icon: "bi bi-box");
        products.Items.Add(new ApplicationMenuItem("Products.Books", "Books", "/products/books"));
        products.Items.Add(new ApplicationMenuItem("Products.Music", "Music", "/products/music"));
        menu.Items.Add(products);

        // The group is declared once on the menu, and the items below join it because their
        // GroupName matches this name.
        menu.Groups.Add(new ApplicationMenuGroup("Administration"));
        menu.Items.Add(new ApplicationMenuItem("Users", "Users", "/admin/users", "bi bi-people") { GroupName = "Administration" });
        menu.Items.Add(new ApplicationMenuItem("Audit", "Audit logs", "/admin/audit", "bi bi-journal-text") { GroupName = "Administration" });
        return Task.CompletedTask;
    }
}
