using Selratia.Framework.DependencyInjection;

namespace Selratia.Root.Custom.Interfaces;

/// <summary>
/// A customer- or project-specific plugin that adds or overrides registrations in the DI container
/// when it is loaded from configuration at startup.
/// </summary>
public interface IPluginBinder
{
    void ExtendBinding(IContainer diContainer);
}
