/*
 * Checks that two auto-wiring extension methods produce the same registrations for Service-marked
 * classes, running each test once per method through the fuller flag. Tests inspect the raw
 * ServiceCollection rather than resolving anything. They expect a marked class only under its
 * first interface, or under itself when it has none, at its attribute's lifetime. They also expect
 * earlier registrations to be replaced unless replaceExisting is false.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace RalleVik.Tests;

public interface IGreeter { }
public interface IOther { }
public interface IAppender { }

[Service(ServiceLifetime.Scoped)]
public class Greeter : IGreeter, IOther { }

[Service(ServiceLifetime.Singleton)]
public class Clock { }

[Service(ServiceLifetime.Transient, replaceExisting: false)]
public class Appender : IAppender { }

public class OldGreeter : IGreeter { }
public class OldAppender : IAppender { }

public class AutoWiringTests
{
    /// <summary>
    /// Applies before first so its registrations precede auto-wiring, then returns the
    /// implementation type and lifetime of each descriptor for serviceType, in collection order.
    /// </summary>
    private static (Type, ServiceLifetime)[] Registrations(bool fuller, Type serviceType, Action<IServiceCollection> before = null)
    {
        var services = new ServiceCollection();
        before?.Invoke(services);
        if (fuller)
            Extensions.ServiceCollectionExtensions.AutoWireServicesFrom<Greeter>(services);
        else
            AutoWiringServiceCollectionExtensions.AutoWireServicesFrom<Greeter>(services);
        return services.Where(d => d.ServiceType == serviceType).Select(d => (d.ImplementationType, d.Lifetime)).ToArray();
    }

    [Theory, InlineData(true), InlineData(false)]
    public void RegistersMarkedClassesUnderFirstInterfaceOrThemselves(bool fuller)
    {
        Assert.Equal([(typeof(Greeter), ServiceLifetime.Scoped)], Registrations(fuller, typeof(IGreeter)));
        Assert.Empty(Registrations(fuller, typeof(IOther)));
        Assert.Equal([(typeof(Clock), ServiceLifetime.Singleton)], Registrations(fuller, typeof(Clock)));
    }

    [Theory, InlineData(true), InlineData(false)]
    public void ReplacesEarlierRegistrationsUnlessReplaceExistingIsFalse(bool fuller)
    {
        Action<IServiceCollection> before = s => s.AddSingleton<IGreeter, OldGreeter>().AddSingleton<IAppender, OldAppender>();
        Assert.Equal([(typeof(Greeter), ServiceLifetime.Scoped)], Registrations(fuller, typeof(IGreeter), before));
        // OldAppender is kept and listed first, showing Appender was appended rather than
        // replacing it.
        Assert.Equal([(typeof(OldAppender), ServiceLifetime.Singleton), (typeof(Appender), ServiceLifetime.Transient)],
            Registrations(fuller, typeof(IAppender), before));
    }
}
