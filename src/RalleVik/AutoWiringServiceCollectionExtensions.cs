/*
 * Registers in the service collection each type in the given type's assembly that carries
 * ServiceAttribute, using the attribute's lifetime. A type is registered under the first interface
 * that reflection returns for it, or as itself when it has none.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Linq;
using System.Reflection;

namespace RalleVik
{
    public static class AutoWiringServiceCollectionExtensions
    {
        public static void AutoWireServicesFrom<TAssembly>(this IServiceCollection services)
        {
            var serviceTypes = typeof(TAssembly).Assembly.GetTypes()
                .Where(t => t.GetCustomAttribute<ServiceAttribute>() is not null)
                .ToList();

            foreach (var serviceType in serviceTypes)
            {
                var attr = serviceType.GetCustomAttribute<ServiceAttribute>();

                if (attr is null)
                    continue;

                var implementationType = serviceType;
                var interfaceType = serviceType.GetInterfaces().FirstOrDefault() ?? serviceType;

                if (attr.ReplaceExisting)
                {
                    // RemoveAll drops every earlier registration for this service type, including
                    // ones added earlier in this loop.
                    services.RemoveAll(interfaceType);
                }

                var descriptor = new ServiceDescriptor(interfaceType, implementationType, attr.Lifetime);
                // Add appends rather than replacing, so without ReplaceExisting an earlier
                // registration stays, and a single-service resolve returns the last one added.
                services.Add(descriptor);
            }
        }
    }
}
