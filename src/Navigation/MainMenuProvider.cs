/*
 * Builds the view model for the main menu. It fetches the application's main menu, wraps each item
 * and its children recursively in MenuItemViewModel, then sets parent links and depths across the
 * finished tree.
 */
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;

public class MainMenuProvider : IScopedDependency
{
    protected IMenuManager MenuManager { get; }
    protected IObjectMapper<AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule> ObjectMapper { get; }

    public MainMenuProvider(
        IMenuManager menuManager, 
        IObjectMapper<AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule> objectMapper)
    {
        MenuManager = menuManager;
        ObjectMapper = objectMapper;
    }

    public virtual async Task<MenuViewModel> GetMenuAsync()
    {
        var appMenu = await MenuManager.GetMainMenuAsync();

		var model = new MenuViewModel
		{
			Menu = appMenu,
			Items = appMenu.Items.Select(MapToViewModel).ToList()
		};

		// Parents and depths are assigned only after the whole tree is built, so every nested item
		// already exists when they are set.
		model.SetParents();
		model.SetMenuItemDepth(0, null);

		return model;
    }

    private MenuItemViewModel MapToViewModel(ApplicationMenuItem menuItem)
    {
        var model = new MenuItemViewModel
        {
            MenuItem = menuItem
        };

        // Leaf items get an empty list rather than null, so code that reads Items, like the
        // default mobile selector, sees zero children.
        model.Items = [];

        foreach (var child in menuItem.Items)
        {
            model.Items.Add(MapToViewModel(child));
        }

        return model;
    }
}
