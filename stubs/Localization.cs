// Stand-in for ABP's localization (Volo.Abp.Localization), the maker's package, not served here: resources are
// dictionaries of texts by key, served through IStringLocalizerFactory; a missing key shows the key.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.Localization
{
    public class LocalizableString(Type resourceType, string name)
    {
        public Type ResourceType { get; } = resourceType;

        public string Name { get; } = name;

        public static LocalizableString Create<TResource>(string name) => new(typeof(TResource), name);

        public LocalizedString Localize(IStringLocalizerFactory stringLocalizerFactory)
        {
            return stringLocalizerFactory.Create(ResourceType)[Name];
        }
    }

    public class AbpLocalizationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddLocalization();
            context.Services.Replace(ServiceDescriptor.Singleton<IStringLocalizerFactory, AbpStringLocalizerFactory>());
        }
    }

    public class AbpLocalizationOptions
    {
        public Dictionary<Type, Dictionary<string, string>> Resources { get; } = new();
    }

    public class AbpStringLocalizerFactory(IOptions<AbpLocalizationOptions> options) : IStringLocalizerFactory
    {
        public IStringLocalizer Create(Type resourceSource)
        {
            return new DictionaryStringLocalizer(options.Value.Resources.GetValueOrDefault(resourceSource) ?? new());
        }

        /// <summary>
        /// Both arguments are ignored here and the localizer has no texts, so every key comes back
        /// as itself, marked not found. ABP's factory passes these arguments on to its inner
        /// ResourceManager-based factory.
        /// </summary>
        public IStringLocalizer Create(string baseName, string location) => new DictionaryStringLocalizer(new());
    }

    public class DictionaryStringLocalizer(Dictionary<string, string> texts) : IStringLocalizer
    {
        public LocalizedString this[string name] =>
            texts.TryGetValue(name, out var value) ? new LocalizedString(name, value) : new LocalizedString(name, name, resourceNotFound: true);

        public LocalizedString this[string name, params object[] arguments] => new(name, string.Format(this[name].Value, arguments));

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => texts.Select(t => new LocalizedString(t.Key, t.Value));
    }
}
