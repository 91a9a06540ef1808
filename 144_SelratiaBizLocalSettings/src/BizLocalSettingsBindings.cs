using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Selratia.Framework.ConnectionSettings;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Bindings for localsettings
/// </summary>
public class BizLocalSettingsBindings : ColibriDiBindings
{
  /// <summary>
  ///   Registers the DI bindings.
  /// </summary>
  /// <param name="container">The DI container.</param>
  public override void Register(IContainer container)
  {
    // Both are singletons, so every consumer shares one connection-settings service and one
    // repository instance for the application's lifetime.
    container.Register<IConnectionSettingsService, ConnectionSettingsService>(LifeStyle.Singleton);
    // Any save or load that reaches this repository throws, since both of its methods throw
    // NotImplementedException.
    container.Register<IConnectionSettingsRepository, DummyConnectionSettingsRepository>(LifeStyle.Singleton);

    // Resolving IFontHelper yields a helper whose every method throws, and PrintSettings asks for
    // this helper during construction.
    container.Register<IFontHelper, FontHelperDummy>(LifeStyle.Singleton);
  }
}
