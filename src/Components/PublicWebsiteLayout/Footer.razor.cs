namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout;

public partial class Footer
{
    
}
