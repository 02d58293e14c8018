/*
 * Renders the side-menu application shell: MudBlazor providers plus the LeptonX wrapper markup
 * around the routed page body, keeping MudBlazor's dark mode in step with the LeptonX style.
 * OnInitializedAsync reads the stored style and side-menu state before rendering. After the first
 * render the body gets a theme class, the LeptonX script is initialized, and a .NET reference is
 * registered so script can call OnLeptonXThemeChanged, which updates _isDarkMode and rerenders.
 * Dispose releases that reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components.LayoutHooks;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.MudBlazorUI.Components;
using Volo.Abp.Ui.Branding;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;

public class SideMenuLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// Built once per layout instance and passed to MudThemeProvider on every render, so the
    /// provider always gets the same theme object.
    /// </summary>
    private readonly MudTheme _leptonXMudTheme = LeptonXMudTheme.Create();

    [Inject]
    protected IAbpUtilsService UtilsService { get; set; } = default!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    [Inject]
    protected IOptions<LeptonXThemeOptions> Options { get; set; } = default!;

    [Inject]
    protected ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;

    [Inject]
    private IBrandingProvider BrandingProvider { get; set; } = default!;

    /// <summary>
    /// Set in OnInitializedAsync to an empty string when the stored side-menu state is open, or to
    /// "hover-trigger" otherwise. It becomes the class of the lpx-wrapper div.
    /// </summary>
    public string MenuStateClass { get; set; }

    /// <summary>
    /// Sent to MudThemeProvider as IsDarkMode; true only when the style name equals
    /// LeptonXStyleNames.Dark, so any other style name gives false.
    /// </summary>
    private bool _isDarkMode;

    /// <summary>
    /// Stays null until the first render's setup reaches registration; kept so Dispose can release
    /// it.
    /// </summary>
    private DotNetObjectReference<SideMenuLayout>? _objectReference;
    
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The class comes from the configured default style, not the stored one; a default
            // style of "dark" gives "lpx-theme-dark".
            await UtilsService.AddClassToTagAsync("body", GetTheme());
            // Waits half a second before calling the LeptonX script. The calls then run in a fixed
            // order: initLeptonX, afterLeptonXInitialization, then callback registration.
            await Task.Delay(500);
            // "side-menu" tells the script which layout it is initializing; the default style and
            // container width come from the options.
            await JsRuntime.InvokeVoidAsync("initLeptonX", "side-menu", Options.Value.DefaultStyle ,Options.Value.ContainerWidth);
            await JsRuntime.InvokeVoidAsync("afterLeptonXInitialization", "side-menu", Options.Value.DefaultStyle);

            _objectReference = DotNetObjectReference.Create(this);
            // Only after this call can the script reach OnLeptonXThemeChanged through the
            // reference.
            await JsRuntime.InvokeVoidAsync("abpMudBlazorLeptonX.registerThemeCallback", _objectReference);
        }
    }

    /// <summary>
    /// Called from JavaScript with the new dark-mode flag. InvokeAsync runs StateHasChanged on the
    /// component's dispatcher, since an interop call may arrive outside it, and the rerender pushes
    /// the new IsDarkMode to MudThemeProvider.
    /// </summary>
    [JSInvokable]
    public Task OnLeptonXThemeChanged(bool isDarkMode)
    {
        _isDarkMode = isDarkMode;
        return InvokeAsync(StateHasChanged);
    }

    protected override async Task OnInitializedAsync()
    {
        // Uses the style returned by the provider, so MudBlazor's dark mode follows that choice
        // while the body class set after the first render follows Options.DefaultStyle.
        _isDarkMode = await LeptonXStyleProvider.GetSelectedStyleAsync() == LeptonXStyleNames.Dark;

        var openMenu = await LeptonXStyleProvider.GetSideMenuStateAsync();
        // An open menu adds no class; a closed one adds "hover-trigger" to the wrapper.
        MenuStateClass = openMenu ? "" : "hover-trigger";
    }

    /// <summary>
    /// Builds "lpx-theme-" followed by the configured default style.
    /// </summary>
    private string GetTheme()
    {
        return $"lpx-theme-{Options.Value.DefaultStyle}";
    }

    /// <summary>
    /// The null check covers a layout disposed before the first render created the reference.
    /// </summary>
    public void Dispose()
    {
        _objectReference?.Dispose();
    }

    /// <summary>
    /// Sequence numbers are fixed literals that Blazor's diffing matches between renders; when
    /// editing, keep each one constant for its position and increasing through the method.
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

        // The outer div holds the lpx-wrapper div, which contains the main header, the content
        // container (topbar with breadcrumbs, content area, footer), the mobile navbar and the
        // toolbar container, in that order.
        builder.OpenElement(10, "div");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "id", "lpx-wrapper");
        // Receives MenuStateClass, so the stored side-menu state decides whether "hover-trigger"
        // is applied.
        builder.AddAttribute(13, "class", MenuStateClass);
        builder.OpenComponent<SideMenu.MainHeader.MainHeader>(14);
        builder.CloseComponent();
        builder.AddMarkupContent(15, "\r\n\r\n\t\t");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "lpx-content-container");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "lpx-topbar-container");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "lpx-topbar");
        builder.OpenComponent<Breadcrumbs>(22);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n\t\t\t");

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "lpx-content-wrapper");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "lpx-content");
        builder.OpenComponent<ContentToolbar>(28);
        builder.CloseComponent();
        builder.AddMarkupContent(29, "\r\n\t\t\t\t\t");
        builder.OpenComponent<PageAlert>(30);
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\r\n\t\t\t\t\t");
        builder.OpenComponent<UiPageProgress>(32);
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\r\n\t\t\t\t\t");
        // "Body.First" and "Body.Last" hooks on the "Application" layout bracket the page Body, so
        // hook components render directly before and after it.
        builder.OpenComponent<LayoutHook>(34);
        builder.AddComponentParameter(35, "Name", "Body.First");
        builder.AddComponentParameter(36, "Layout", "Application");
        builder.CloseComponent();
        builder.AddMarkupContent(37, "\r\n\t\t\t\t\t");
        builder.AddContent(38, Body);
        builder.AddMarkupContent(39, "\r\n\t\t\t\t\t");
        builder.OpenComponent<LayoutHook>(40);
        builder.AddComponentParameter(41, "Name", "Body.Last");
        builder.AddComponentParameter(42, "Layout", "Application");
        builder.CloseComponent();
        builder.AddMarkupContent(43, "\r\n\t\t\t\t\t");
        builder.OpenComponent<DynamicLayoutComponent>(44);
        builder.CloseComponent();
        builder.AddMarkupContent(45, "\r\n\t\t\t\t\t");
        builder.OpenComponent<UiMessageAlert>(46);
        builder.CloseComponent();
        builder.AddMarkupContent(47, "\r\n\t\t\t\t\t");
        builder.OpenComponent<UiNotificationAlert>(48);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n\t\t\t");

        builder.OpenElement(50, "footer");
        // The side-menu footer comes from the SideMenu namespace, not TopMenu.Footer.
        builder.OpenComponent<SideMenu.Footer>(51);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n\r\n\t\t");

        builder.OpenComponent<SideMenu.Navigation.MobileNavbar>(53);
        builder.CloseComponent();
        builder.AddMarkupContent(54, "\r\n\r\n\t\t");

        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "lpx-toolbar-container");
        // The header toolbar here is the TopMenu namespace's MainHeaderToolbar, placed in its own
        // container after the mobile navbar.
        builder.OpenComponent<TopMenu.MainHeader.MainHeaderToolbar>(57);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
