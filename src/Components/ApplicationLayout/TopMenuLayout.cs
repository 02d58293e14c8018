/*
 * Renders the top-menu application shell: MudBlazor providers plus the LeptonX wrapper markup
 * around the routed page body, keeping MudBlazor's dark mode in step with the LeptonX style.
 * OnInitializedAsync reads the stored style before rendering. After the first render the body gets
 * a theme class, the LeptonX script is initialized for "top-menu", and a .NET reference is
 * registered so script can call OnLeptonXThemeChanged. Unlike the side-menu layout, it reads no
 * menu state and uses the container-width option as the wrapper class.
 */
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components.LayoutHooks;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.MudBlazorUI.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;

public class TopMenuLayout : LayoutComponentBase, IDisposable
{
    [Inject]
    protected IAbpUtilsService UtilsService { get; set; } = default!;

    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    protected IOptions<LeptonXThemeOptions> Options { get; set; } = default!;
    
    [Inject]
    protected ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;
    
    /// <summary>
    /// Built once per layout instance and reused on every render.
    /// </summary>
    private readonly MudTheme _leptonXMudTheme = LeptonXMudTheme.Create();

    /// <summary>
    /// True only when the style name equals LeptonXStyleNames.Dark; sent to MudThemeProvider as
    /// IsDarkMode.
    /// </summary>
    private bool _isDarkMode;

    /// <summary>
    /// Created during first-render setup and released in Dispose.
    /// </summary>
    private DotNetObjectReference<TopMenuLayout>? _objectReference;
    
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The body class uses the configured default style; a default of "light" gives
            // "lpx-theme-light".
            await UtilsService.AddClassToTagAsync("body", GetTheme());
            await Task.Delay(500);
            // Runs after the half-second delay and before afterLeptonXInitialization; "top-menu"
            // names this layout to the script.
            await JSRuntime.InvokeVoidAsync("initLeptonX", "top-menu", Options.Value.DefaultStyle, Options.Value.ContainerWidth);
            await JSRuntime.InvokeVoidAsync("afterLeptonXInitialization", "top-menu", Options.Value.DefaultStyle);

            _objectReference = DotNetObjectReference.Create(this);
            // Registration comes last, so script theme-change callbacks can reach this component
            // only after initialization has run.
            await JSRuntime.InvokeVoidAsync("abpMudBlazorLeptonX.registerThemeCallback", _objectReference);
        }
    }

    /// <summary>
    /// Called from JavaScript; it stores the flag and schedules StateHasChanged through InvokeAsync
    /// so the rerender happens on the component's dispatcher.
    /// </summary>
    [JSInvokable]
    public Task OnLeptonXThemeChanged(bool isDarkMode)
    {
        _isDarkMode = isDarkMode;
        return InvokeAsync(StateHasChanged);
    }

    protected override async Task OnInitializedAsync()
    {
        // Only the stored style decides dark mode here; the body class set after the first render
        // comes from Options.DefaultStyle instead.
        _isDarkMode = await LeptonXStyleProvider.GetSelectedStyleAsync() == LeptonXStyleNames.Dark;
    }

    private string GetTheme()
    {
        return $"lpx-theme-{Options.Value.DefaultStyle}";
    }

    /// <summary>
    /// Safe to call before the first render, because the reference is null until then.
    /// </summary>
    public void Dispose()
    {
        _objectReference?.Dispose();
    }

    /// <summary>
    /// Sequence numbers are fixed literals used by Blazor's render-tree diffing; keep them constant
    /// per position and increasing when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddComponentParameter(1, "Theme", _leptonXMudTheme);
        builder.AddComponentParameter(2, "IsDarkMode", _isDarkMode);
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");
        builder.OpenComponent<MudPopoverProvider>(4);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n");
        builder.OpenComponent<MudDialogProvider>(6);
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n");
        builder.OpenComponent<MudSnackbarProvider>(8);
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n\r\n");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "id", "lpx-wrapper");
        // The container-width option is applied directly as the wrapper's class.
        builder.AddAttribute(12, "class", Options.Value.ContainerWidth);
        builder.OpenComponent<TopMenu.MainHeader.MainHeader>(13);
        builder.CloseComponent();
        builder.AddMarkupContent(14, "\r\n\r\n    ");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "lpx-topbar-container");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "lpx-topbar");
        builder.OpenElement(19, "div");
        // Breadcrumbs sit inside an extra flex wrapper, nested three divs deep under
        // lpx-topbar-container.
        builder.AddAttribute(20, "class", "lpx-breadcrumb-wrapper d-flex");
        builder.OpenComponent<Breadcrumbs>(21);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n    ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "lpx-content-container");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "lpx-content-wrapper");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "lpx-content");
        builder.OpenComponent<ContentToolbar>(29);
        builder.CloseComponent();
        builder.AddMarkupContent(30, "\r\n                ");
        builder.OpenComponent<PageAlert>(31);
        builder.CloseComponent();
        builder.AddMarkupContent(32, "\r\n                ");
        builder.OpenComponent<UiPageProgress>(33);
        builder.CloseComponent();
        builder.AddMarkupContent(34, "\r\n                ");
        // "Body.First" and "Body.Last" hooks for the "Application" layout render directly before
        // and after the page Body.
        builder.OpenComponent<LayoutHook>(35);
        builder.AddComponentParameter(36, "Name", "Body.First");
        builder.AddComponentParameter(37, "Layout", "Application");
        builder.CloseComponent();
        builder.AddMarkupContent(38, "\r\n                ");
        builder.AddContent(39, Body);
        builder.AddMarkupContent(40, "\r\n                ");
        builder.OpenComponent<LayoutHook>(41);
        builder.AddComponentParameter(42, "Name", "Body.Last");
        builder.AddComponentParameter(43, "Layout", "Application");
        builder.CloseComponent();
        builder.AddMarkupContent(44, "\r\n                ");
        builder.OpenComponent<DynamicLayoutComponent>(45);
        builder.CloseComponent();
        builder.AddMarkupContent(46, "\r\n                ");
        builder.OpenComponent<UiMessageAlert>(47);
        builder.CloseComponent();
        builder.AddMarkupContent(48, "\r\n                ");
        builder.OpenComponent<UiNotificationAlert>(49);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(50, "\r\n\r\n        ");
        // The footer sits inside lpx-content-container, after the content wrapper, not as a
        // separate footer element.
        builder.OpenComponent<TopMenu.Footer>(51);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n\r\n    ");

        // The mobile navbar comes from the SideMenu namespace and is the last child of
        // lpx-wrapper.
        builder.OpenComponent<SideMenu.Navigation.MobileNavbar>(53);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
