/*
 * Shows the main navigation menu. On first init it loads the menu view model from the provider and
 * subscribes to the model's StateChanged event and to the application configuration Changed event.
 * A configuration change swaps in a newly fetched menu and moves the StateChanged subscription to
 * it. Dispose removes both subscriptions. Rendering lists ungrouped items first, then each group
 * that has items as a header followed by its items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Security;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;

public class MainMenu : ComponentBase, IDisposable
{
    [Inject]
    protected MainMenuProvider MainMenuProvider { get; set; } = default!;
    
    [Inject]
    protected ApplicationConfigurationChangedService ApplicationConfigurationChangedService { get; set; } = default!;
    protected MenuViewModel Menu { get; set; } = default!;

    [Parameter]
    public EventCallback OnClickCallback { get; set; }

    protected override async Task OnInitializedAsync()
    {
        Menu = await MainMenuProvider.GetMenuAsync();
        Menu.StateChanged += Menu_StateChanged;
        ApplicationConfigurationChangedService.Changed += OnConfigurationChanged;
    }

    private void Menu_StateChanged(object? o, EventArgs e)
    {
        // The event can be raised outside the renderer's synchronization context, so the re-render
        // is marshalled through InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    private void OnConfigurationChanged()
    {
        InvokeAsync(async () => {
            if (Menu != null)
            {
                // Unsubscribing from the old model before replacing it stops that model's state
                // changes from still re-rendering this component.
                Menu.StateChanged -= Menu_StateChanged;
            }
            Menu = await MainMenuProvider.GetMenuAsync();
            Menu.StateChanged += Menu_StateChanged;
            StateHasChanged();
        });
    }

    public void Dispose()
    {
        if (Menu != null)
        {
            Menu.StateChanged -= Menu_StateChanged;
        }
        ApplicationConfigurationChangedService.Changed -= OnConfigurationChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Menu stays null until the awaited GetMenuAsync in OnInitializedAsync completes, and the
        // first render can happen before then, so nothing is drawn in that case.
        if (Menu == null)
        {
            return;
        }

        // Items whose GroupName is null, empty or whitespace count as top-level and are rendered
        // before any group.
        foreach (var menuItem in Menu.Items.Where(x => x.MenuItem.GroupName.IsNullOrWhiteSpace()))
        {
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "outer-menu-item");
            builder.OpenComponent<MainMenuItem>(2);
            builder.AddComponentParameter(3, "Menu", Menu);
            builder.AddComponentParameter(4, "MenuItem", menuItem);
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Groups appear in the order of Menu.Menu.Groups. An item whose GroupName matches none of
        // these groups appears in neither loop.
        foreach (var group in Menu.Menu.Groups)
        {
            var groupItems = Menu.Items.Where(x => x.MenuItem.GroupName == group.Name).ToList();
            // Skipping empty groups means a group header never appears without items under it.
            if (!groupItems.Any())
            {
                continue;
            }

            builder.OpenElement(5, "li");
            builder.AddAttribute(6, "class", "group-menu-item hidden-in-hover-trigger");
            builder.AddContent(7, group.Name);
            builder.CloseElement();
            foreach (var groupItem in groupItems)
            {
                builder.OpenElement(8, "li");
                builder.AddAttribute(9, "class", "outer-menu-item");
                builder.OpenComponent<MainMenuItem>(10);
                builder.AddComponentParameter(11, "Menu", Menu);
                builder.AddComponentParameter(12, "MenuItem", groupItem);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }
    }
}
