/*
 * The public interface exposes the raw SimpleInjector Container and the Lifestyle backing
 * LifeStyle.Session; the internal one adds bindings-class and IObjectFactory registration.
 */
using Selratia.Framework.DependencyInjection;
using SimpleInjector;

namespace Selratia.Framework.SimpleInjector;

public interface ISimpleInjectorContainer : ISelratiaServiceCollection
{
  Container Container { get; }

  Lifestyle SessionLifeStyle { get; set; }
}

internal interface ISimpleInjectorContainerInternal : ISimpleInjectorContainer, IContainer
{
  void RegisterSelratiaBinding(ColibriDiBindings bindingDefinition);

  void RegisterObjectFactory();
}
