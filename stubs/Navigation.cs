// Stand-in for ABP's menus (Volo.Abp.UI.Navigation), the maker's package, not served here: each call builds a fresh
// menu and runs every menu contributor that the host registered in AbpNavigationOptions on it.
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.UI.Navigation
{
    public static class StandardMenus
    {
        public const string Main = "Main";
        public const string User = "User";
    }

    public class ApplicationMenu(string name)
    {
        public string Name { get; } = name;

        public List<ApplicationMenuItem> Items { get; } = new();

        public List<ApplicationMenuGroup> Groups { get; } = new();
    }

    public class ApplicationMenuGroup(string name)
    {
        public string Name { get; } = name;
    }

    public class ApplicationMenuItem(string name, string displayName, string? url = null, string? icon = null)
    {
        public string Name { get; } = name;

        public string DisplayName { get; set; } = displayName;

        public string? Url { get; set; } = url;

        public string? Icon { get; set; } = icon;

        public string? CssClass { get; set; }

        public string? Target { get; set; }

        public string? ElementId { get; set; }

        public string? GroupName { get; set; }

        public Type? ComponentType { get; set; }

        public List<ApplicationMenuItem> Items { get; } = new();

        public bool IsLeaf => Items.Count == 0;
    }

    public static class ApplicationMenuItemExtensions
    {
        public static Type? GetComponentTypeOrDefault(this ApplicationMenuItem menuItem) => menuItem.ComponentType;
    }

    public class MenuConfigurationContext(ApplicationMenu menu)
    {
        public ApplicationMenu Menu { get; } = menu;
    }

    public interface IMenuContributor
    {
        Task ConfigureMenuAsync(MenuConfigurationContext context);
    }

    public class AbpNavigationOptions
    {
        public List<IMenuContributor> MenuContributors { get; } = new();
    }

    public interface IMenuManager
    {
        Task<ApplicationMenu> GetAsync(string name);

        Task<ApplicationMenu> GetMainMenuAsync();
    }

    public class MenuManager(IOptions<AbpNavigationOptions> options) : IMenuManager, ITransientDependency
    {
        public async Task<ApplicationMenu> GetAsync(string name)
        {
            var menu = new ApplicationMenu(name);
            var context = new MenuConfigurationContext(menu);
            // The stub returns the menu exactly as the contributors left it, in the order they
            // added items, whereas ABP's MenuManager goes on to filter items by their required
            // permissions after the contributors have run.
            foreach (var contributor in options.Value.MenuContributors)
            {
                await contributor.ConfigureMenuAsync(context);
            }

            return menu;
        }

        public Task<ApplicationMenu> GetMainMenuAsync() => GetAsync(StandardMenus.Main);
    }
}
