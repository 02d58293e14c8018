// Stand-in for ABP's module system (Volo.Abp.Modularity, Volo.Abp.DependencyInjection, Volo.Abp.Threading) and the
// host's loader: the maker's packages, not served here. Modules start in DependsOn order, dependencies first, and the
// ITransientDependency / IScopedDependency classes of their assemblies are registered as themselves and their interfaces.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.DependencyInjection
{
    public interface ITransientDependency { }

    public interface IScopedDependency { }
}

namespace Volo.Abp.Modularity
{
    public class ServiceConfigurationContext(IServiceCollection services)
    {
        public IServiceCollection Services { get; } = services;
    }

    public abstract class AbpModule
    {
        internal ServiceConfigurationContext? ServiceConfigurationContext { get; set; }

        /// <summary>
        /// The stub offers only this configuration hook, while ABP's AbpModule also has
        /// pre-configure, post-configure and application initialization hooks that modules can
        /// override.
        /// </summary>
        public virtual void ConfigureServices(ServiceConfigurationContext context) { }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class
        {
            ServiceConfigurationContext!.Services.Configure(configureOptions);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
    {
        public Type[] DependedTypes { get; } = dependedTypes;
    }
}

namespace Volo.Abp
{
    public static class AbpModuleLoader
    {
        public static void Load(IServiceCollection services, Type startupModuleType)
        {
            var context = new ServiceConfigurationContext(services);
            var assemblies = new HashSet<Assembly>();
            foreach (var moduleType in SortByDependencies(startupModuleType))
            {
                if (assemblies.Add(moduleType.Assembly))
                {
                    RegisterDependencies(services, moduleType.Assembly);
                }

                var module = (AbpModule)Activator.CreateInstance(moduleType)!;
                module.ServiceConfigurationContext = context;
                module.ConfigureServices(context);
            }
        }

        private static List<Type> SortByDependencies(Type startupModuleType)
        {
            var sorted = new List<Type>();
            Visit(startupModuleType, sorted);
            return sorted;
        }

        private static void Visit(Type moduleType, List<Type> sorted)
        {
            if (sorted.Contains(moduleType))
            {
                return;
            }

            foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
            {
                foreach (var dependedType in dependsOn.DependedTypes)
                {
                    Visit(dependedType, sorted);
                }
            }

            sorted.Add(moduleType);
        }

        private static void RegisterDependencies(IServiceCollection services, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false }))
            {
                ServiceLifetime lifetime;
                if (typeof(DependencyInjection.ITransientDependency).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Transient;
                }
                else if (typeof(DependencyInjection.IScopedDependency).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Scoped;
                }
                else
                {
                    continue;
                }

                services.Add(new ServiceDescriptor(type, type, lifetime));
                // The stub exposes every interface outside System and the marker namespace, and
                // each one resolves to the class registration, whereas ABP by default exposes the
                // class and only the interfaces whose names match it, such as IMenuManager for
                // MenuManager.
                foreach (var serviceType in type.GetInterfaces().Where(i => !i.Namespace!.StartsWith("System") && !i.Namespace.StartsWith("Volo.Abp.DependencyInjection")))
                {
                    services.Add(new ServiceDescriptor(serviceType, sp => sp.GetRequiredService(type), lifetime));
                }
            }
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpApplicationServiceCollectionExtensions
    {
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services) where TStartupModule : AbpModule
        {
            Volo.Abp.AbpModuleLoader.Load(services, typeof(TStartupModule));
            return services;
        }
    }
}

namespace Volo.Abp.Threading
{
    public static class AsyncHelper
    {
        public static void RunSync(Func<Task> action)
        {
            Task.Run(action).GetAwaiter().GetResult();
        }
    }
}

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper<TContext> { }
}

namespace Volo.Abp.Mapperly
{
    public class AbpMapperlyModule : AbpModule { }

    /// <summary>
    /// Empty in the stub: ABP's MapperlyObjectMapper maps objects, but this class and its interface
    /// have no members.
    /// </summary>
    public class MapperlyObjectMapper<TContext> : ObjectMapping.IObjectMapper<TContext> { }

    public static class AbpMapperlyServiceCollectionExtensions
    {
        public static IServiceCollection AddMapperlyObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddTransient<ObjectMapping.IObjectMapper<TContext>, MapperlyObjectMapper<TContext>>();
        }
    }
}
