using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace RalleVik.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Scans for types in the assembly of TAssembly that are annotated with the Service attribute only,
    /// and registers them according to the lifetime specified in the attribute.
    /// Optionally removes any existing registration of the same service type.
    /// </summary>
    public static void AutoWireServicesFrom<TAssembly>(this IServiceCollection services)
    {
        var typesWithAttribute = typeof(TAssembly).Assembly
            .GetTypes()
            .Where(t => 
                t.GetCustomAttribute<ServiceAttribute>() is not null)
            .ToList();

        foreach (var type in typesWithAttribute)
        {
            var attr = type.GetCustomAttribute<ServiceAttribute>();
            if (attr == null) continue;
            // Registers under whichever interface reflection lists first; a class without
            // interfaces is registered as its own type.
            var serviceType = type.GetInterfaces().FirstOrDefault() ?? type;
            if (attr.ReplaceExisting)
            {
                // Drops every earlier registration of this service type, including ones this loop
                // added for another annotated class.
                services.RemoveAll(serviceType);
            }
            var descriptor = new ServiceDescriptor(serviceType, type, attr.Lifetime);
            services.Add(descriptor);
        }
    }
}
