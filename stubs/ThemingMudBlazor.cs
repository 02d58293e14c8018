// Stand-in for ABP's MudBlazor theming package (Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor): the maker's,
// not served here. Toolbars are built fresh on each call and run through every contributor; the page layout is the
// scoped state that pages set and layouts read.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor
{
    [DependsOn(typeof(AbpLocalizationModule))]
    public class AbpAspNetCoreComponentsWebThemingMudBlazorModule : AbpModule { }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars
{
    public static class StandardToolbars
    {
        public const string Main = "Main";
    }

    public class ToolbarItem(Type componentType, int order = 0)
    {
        public Type ComponentType { get; } = componentType;

        public int Order { get; } = order;
    }

    public class Toolbar(string name)
    {
        public string Name { get; } = name;

        public List<ToolbarItem> Items { get; } = new();
    }

    public interface IToolbarConfigurationContext
    {
        Toolbar Toolbar { get; }

        IServiceProvider ServiceProvider { get; }
    }

    public class ToolbarConfigurationContext(Toolbar toolbar, IServiceProvider serviceProvider) : IToolbarConfigurationContext
    {
        public Toolbar Toolbar { get; } = toolbar;

        public IServiceProvider ServiceProvider { get; } = serviceProvider;
    }

    public interface IToolbarContributor
    {
        Task ConfigureToolbarAsync(IToolbarConfigurationContext context);
    }

    public class AbpToolbarOptions
    {
        public List<IToolbarContributor> Contributors { get; } = new();
    }

    public interface IToolbarManager
    {
        Task<Toolbar> GetAsync(string name);
    }

    public class ToolbarManager(IOptions<AbpToolbarOptions> options, IServiceProvider serviceProvider) : IToolbarManager, ITransientDependency
    {
        public async Task<Toolbar> GetAsync(string name)
        {
            var toolbar = new Toolbar(name);
            var context = new ToolbarConfigurationContext(toolbar, serviceProvider);
            foreach (var contributor in options.Value.Contributors)
            {
                await contributor.ConfigureToolbarAsync(context);
            }

            return toolbar;
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Routing
{
    public class AbpRouterOptions
    {
        public List<Assembly> AdditionalAssemblies { get; } = new();
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Theming
{
    public interface ITheme
    {
        Type? GetLayout(string name, bool fallbackToDefault = true);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ThemeNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public class ThemeDictionary : Dictionary<string, Type>
    {
        public void Add<TTheme>() where TTheme : ITheme
        {
            // A theme class without ThemeNameAttribute makes this line throw, because no fallback
            // name exists here. ABP names such a theme after its type name.
            this[typeof(TTheme).GetCustomAttribute<ThemeNameAttribute>()!.Name] = typeof(TTheme);
        }
    }

    public class AbpThemingOptions
    {
        public ThemeDictionary Themes { get; } = new();

        public string? DefaultThemeName { get; set; }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout
{
    public class PageHeaderOptions
    {
        public bool RenderPageTitle { get; set; } = true;

        public bool RenderBreadcrumbs { get; set; } = true;

        public bool RenderToolbar { get; set; } = true;
    }

    public class PageToolbarItem(Type componentType, Dictionary<string, object?>? arguments = null)
    {
        public Type ComponentType { get; } = componentType;

        public Dictionary<string, object?>? Arguments { get; } = arguments;
    }

    public class PageLayout : INotifyPropertyChanged, IScopedDependency
    {
        private string? _title;
        private string? _menuItemName;
        private bool _showToolbar = true;

        public event PropertyChangedEventHandler? PropertyChanged;

        public string? Title { get => _title; set => Set(ref _title, value); }

        public string? MenuItemName { get => _menuItemName; set => Set(ref _menuItemName, value); }

        public bool ShowToolbar { get => _showToolbar; set => Set(ref _showToolbar, value); }

        public ObservableCollection<PageToolbarItem> ToolbarItems { get; } = new();

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
