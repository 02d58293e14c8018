/*
 * Lists the mobile menu choices: None, Routes, Settings or User.
 */
namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.SideMenu.Navigation;

public enum MobileMenuType
{
    None,
    Routes,
    Settings,
    User
}
