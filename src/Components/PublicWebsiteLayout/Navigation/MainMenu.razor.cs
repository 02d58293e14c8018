/*
 * Loads the main menu from the provider when the component starts and re-renders whenever that
 * menu raises StateChanged. On an application configuration change, it detaches from the current
 * menu, fetches a new one, attaches to it and re-renders. Dispose removes both handlers so neither
 * source calls back into the disposed component.
 */
using Microsoft.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Security;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.Navigation;

public partial class MainMenu : IDisposable
{
    [Inject] protected MainMenuProvider MainMenuProvider { get; set; } = default!;
    
    [Inject] protected ApplicationConfigurationChangedService ApplicationConfigurationChangedService { get; set; } = default!;

    protected MenuViewModel? Menu { get; set; }
    
    [Parameter] public EventCallback OnClickCallback { get; set; }

    protected override async Task OnInitializedAsync()
    {
        Menu = await MainMenuProvider.GetMenuAsync();
        Menu.StateChanged += OnMenuStateChanged;
        ApplicationConfigurationChangedService.Changed += OnApplicationConfigurationChanged;
    }

    void OnMenuStateChanged(object sender, EventArgs e)
    {
        // Events can arrive off the renderer's dispatcher, so the re-render goes through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }
    
    private void OnApplicationConfigurationChanged()
    {
        _ = InvokeAsync(ReloadMainMenuAsync);
    }

    private async Task ReloadMainMenuAsync()
    {
        if (Menu != null)
        {
            // Detach first so the replaced menu can no longer trigger re-renders here.
            Menu.StateChanged -= OnMenuStateChanged;
        }

        Menu = await MainMenuProvider.GetMenuAsync();
        Menu.StateChanged += OnMenuStateChanged;

        StateHasChanged();
    }

    public void Dispose()
    {
        // Menu is still null if disposal comes before OnInitializedAsync has loaded it.
        if (Menu != null)
        {
            Menu.StateChanged -= OnMenuStateChanged;
        }
        
        ApplicationConfigurationChangedService.Changed -= OnApplicationConfigurationChanged;
    }
}
