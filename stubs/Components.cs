// Stand-ins for the ABP UI components that the theme's layouts place (Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor
// and Volo.Abp.MudBlazorUI): the maker's, not served here. They render nothing.
using Microsoft.AspNetCore.Components;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components
{
    public class Breadcrumbs : ComponentBase { }

    public class PageAlert : ComponentBase { }

    public class DynamicLayoutComponent : ComponentBase { }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components.LayoutHooks
{
    public class LayoutHook : ComponentBase
    {
        [Parameter] public string? Name { get; set; }

        [Parameter] public string? Layout { get; set; }
    }
}

namespace Volo.Abp.MudBlazorUI.Components
{
    public class UiMessageAlert : ComponentBase { }

    public class UiNotificationAlert : ComponentBase { }

    public class UiPageProgress : ComponentBase { }
}
