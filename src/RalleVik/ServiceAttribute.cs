using System;
using Microsoft.Extensions.DependencyInjection;

namespace RalleVik;

/// <summary>
/// Automatically registers a service with the specified lifetime.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class ServiceAttribute(ServiceLifetime lifetime, bool replaceExisting = true) : Attribute
{
    /// <summary>
    /// The lifetime of the service to be registered (e.g., Scoped, Singleton, Transient).
    /// </summary>
    public ServiceLifetime Lifetime { get; } = lifetime;

    /// <summary>
    /// Indicates whether to replace an existing service registration of the same type.
    /// </summary>
    public bool ReplaceExisting { get; } = replaceExisting;
}
