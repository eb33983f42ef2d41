/*
 * Auto-wires services from the Greeter type, builds a provider, and prints the greeting for the
 * first argument or "world".
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using RalleVik.Extensions;

var services = new ServiceCollection();
services.AutoWireServicesFrom<Greeter>();
using var provider = services.BuildServiceProvider();
// GetRequiredService throws if auto-wiring did not register an implementation under IGreeter.
Console.WriteLine(provider.GetRequiredService<IGreeter>().Greet(args.Length > 0 ? args[0] : "world"));

public interface IGreeter
{
    string Greet(string name);
}

[RalleVik.Service(ServiceLifetime.Singleton)]
public class Greeter : IGreeter
{
    public string Greet(string name) => $"Hello, {name}!";
}
