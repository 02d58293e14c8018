/*
 * Registers the MudBlazor LeptonX theme with the ABP module system. ConfigureServices adds an
 * object mapper for this module, then sets up the toolbar contributor, router assemblies, page
 * header flags, the style list and the theme itself. Each Configure call only stores a delegate,
 * so the option values are set when those options are first resolved.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.LeptonX.Shared.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Mapperly;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

[DependsOn(typeof(AbpMapperlyModule), typeof(AbpAspNetCoreComponentsWebThemingMudBlazorModule), typeof(AbpAspNetCoreLeptonXSharedModule))]
public class AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule : AbpModule
{
	public override void ConfigureServices(ServiceConfigurationContext context)
	{
		context.Services.AddMapperlyObjectMapper<AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule>();
		ConfigureToolbar();
		ConfigureRouter();
		ConfigurePageHeader();
		ConfigureThemeStyles();
		ConfigureTheme(context);
	}

	private void ConfigureToolbar()
	{
		Configure<AbpToolbarOptions>(delegate(AbpToolbarOptions options)
		{
			// The contributor runs when a toolbar is built and adds the general settings item only
			// to the main toolbar.
			options.Contributors.Add(new LeptonXThemeWebToolbarContributor());
		});
	}

	private void ConfigureRouter()
	{
		Configure<AbpRouterOptions>(delegate(AbpRouterOptions options)
		{
			// Adding this assembly lets the router find the routable components defined in it as
			// well.
			options.AdditionalAssemblies.Add(typeof(AbpAspNetCoreComponentsWebMudBlazorLeptonXThemeModule).Assembly);
		});
	}

	private void ConfigureThemeStyles()
	{
		Configure<LeptonXThemeOptions>(delegate(LeptonXThemeOptions o)
		{
			// Assigning through the indexer replaces any style already stored under the same key
			// instead of throwing, so these four keys never end up duplicated.
			o.Styles["light"] = new LeptonXThemeStyle(L("Theme:light"), "bi bi-sun-fill");
			o.Styles["dim"] = new LeptonXThemeStyle(L("Theme:dim"), "bi bi-brightness-alt-high-fill");
			o.Styles["dark"] = new LeptonXThemeStyle(L("Theme:dark"), "bi bi-moon-fill");
			o.Styles["system"] = new LeptonXThemeStyle(L("Theme:system"), "bi bi-laptop-fill");
		});
	}

	private void ConfigurePageHeader()
	{
		Configure<PageHeaderOptions>(delegate(PageHeaderOptions options)
		{
			// Turns off the shared page header's title, breadcrumbs and toolbar, so none of the
			// three is rendered.
			options.RenderPageTitle = false;
			options.RenderBreadcrumbs = false;
			options.RenderToolbar = false;
		});
	}

	private void ConfigureTheme(ServiceConfigurationContext context)
	{
		// Registers the manager that overrides Layout from settings; the toolbar contributor and
		// the theme call SetAsync to run it.
		context.Services.AddAbpDynamicOptions<MudBlazorLeptonXThemeBlazorOptions, MudBlazorLeptonXThemeBlazorOptionsManager>();
		Configure<AbpThemingOptions>(delegate(AbpThemingOptions options)
		{
			options.Themes.Add<MudBlazorLeptonXTheme>();
			// A default theme name chosen elsewhere is kept; this theme becomes the default only
			// when the name is still null.
			options.DefaultThemeName = options.DefaultThemeName ?? MudBlazorLeptonXTheme.Name;
		});
	}

	private static LocalizableString L(string name)
	{
		// The string is looked up in the LeptonX resource when it is displayed, not when the style
		// is created.
		return LocalizableString.Create<LeptonXResource>(name);
	}
}
