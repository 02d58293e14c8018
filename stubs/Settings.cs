// Stand-in for ABP's settings (Volo.Abp.Settings) and the LeptonX theme management module that defines the
// ApplicationLayout setting: the maker's packages, not served here. A value comes from configuration
// "Settings:<name>", else from the definition's default; only defined settings have a definition.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.LeptonXTheme.Management;
using Volo.Abp.Modularity;

namespace Volo.Abp.Settings
{
    public class SettingDefinition(string name, string? defaultValue = null)
    {
        public string Name { get; } = name;

        public string? DefaultValue { get; } = defaultValue;
    }

    public class AbpSettingOptions
    {
        public Dictionary<string, SettingDefinition> Definitions { get; } = new();
    }

    public interface ISettingDefinitionManager
    {
        Task<SettingDefinition?> GetOrNullAsync(string name);
    }

    public interface ISettingProvider
    {
        Task<string?> GetOrNullAsync(string name);
    }

    public class SettingDefinitionManager(IOptions<AbpSettingOptions> options) : ISettingDefinitionManager, ITransientDependency
    {
        public Task<SettingDefinition?> GetOrNullAsync(string name)
        {
            return Task.FromResult(options.Value.Definitions.GetValueOrDefault(name));
        }
    }

    public class SettingProvider(IConfiguration configuration, ISettingDefinitionManager definitionManager) : ISettingProvider, ITransientDependency
    {
        public async Task<string?> GetOrNullAsync(string name)
        {
            // Only configuration and the definition's default are read here, whereas ABP also
            // checks stored global, tenant and user values and throws for an undefined name. In
            // the stub, an undefined name still returns its configuration value, or null.
            return configuration["Settings:" + name] ?? (await definitionManager.GetOrNullAsync(name))?.DefaultValue;
        }
    }
}

namespace Volo.Abp.LeptonXTheme.Management
{
    public static class LeptonXThemeSettingNames
    {
        public const string ApplicationLayout = "Volo.Abp.LeptonXTheme.ApplicationLayout";
    }

    public enum LeptonXApplicationLayout
    {
        None,
        LeftMenu,
        TopMenu,
        PublicWebsite
    }
}

namespace Volo.Abp.LeptonXTheme.Management.Domain.Shared
{
    public class LeptonXThemeManagementDomainSharedModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<Settings.AbpSettingOptions>(options =>
            {
                options.Definitions[LeptonXThemeSettingNames.ApplicationLayout] =
                    new Settings.SettingDefinition(LeptonXThemeSettingNames.ApplicationLayout, nameof(LeptonXApplicationLayout.LeftMenu));
            });
        }
    }
}
