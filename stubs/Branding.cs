// Stand-in for ABP's branding (Volo.Abp.Ui.Branding), the maker's package, not served here: read from configuration "Branding".
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Ui.Branding;

public interface IBrandingProvider
{
    string AppName { get; }
    string? LogoUrl { get; }
    string? LogoReverseUrl { get; }
}

public class ConfigurationBrandingProvider(IConfiguration configuration) : IBrandingProvider, ITransientDependency
{
    public string AppName => configuration["Branding:AppName"] ?? "MyProjectName";
    public string? LogoUrl => configuration["Branding:LogoUrl"];
    public string? LogoReverseUrl => configuration["Branding:LogoReverseUrl"];
}
