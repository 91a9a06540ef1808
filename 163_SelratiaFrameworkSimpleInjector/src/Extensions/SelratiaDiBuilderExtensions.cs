/*
 * Extension methods that build and configure a SelratiaDiBuilderSimpleInjector from a
 * ColibriDiBuilder. A UseSimpleInjector overload creates the wrapper, runs the optional setup
 * actions on the SimpleInjector container, and returns the wrapper. Bind, or the obsolete
 * RegisterBindings, then adds bindings classes. Complete registers IObjectFactory and hands back
 * the container. Every method except Complete returns the same builder so calls can be chained,
 * and Complete belongs at the end of the chain.
 */
using Selratia.Framework.DependencyInjection;
using SimpleInjector;

namespace Selratia.Framework.SimpleInjector.Extensions;

public static class SelratiaDiBuilderExtensions
{
  public static SelratiaDiBuilderSimpleInjector UseSimpleInjector(this ColibriDiBuilder selratiaDiBuilder,
    Action<Container>? containerAction = null, Action<ISimpleInjectorContainer>? ourContainerAction = null)
  {
    var ioc = new SelratiaDiBuilderSimpleInjector(selratiaDiBuilder);

    // Reading InternalSimpleInjectorContainer here is what creates the default container and makes
    // its factory the service locator; the raw Container action runs before the wrapper action.
    containerAction?.Invoke(ioc.InternalSimpleInjectorContainer.Container);
    ourContainerAction?.Invoke(ioc.InternalSimpleInjectorContainer);

    return ioc;
  }

  public static SelratiaDiBuilderSimpleInjector UseSimpleInjector<TFactory>(this ColibriDiBuilder selratiaDiBuilder,
    Action<Container>? containerAction = null)
    where TFactory : SimpleInjectorObjectFactory, new()
  {
    var ioc = new SelratiaDiBuilderSimpleInjector(selratiaDiBuilder);

    var container = new SimpleInjectorContainer<TFactory>(selratiaDiBuilder.DiBootstrapLogger);
    // Assigning before anything reads the property keeps the lazy default container from ever
    // being built, so only this TFactory container becomes the service locator.
    ioc.InternalSimpleInjectorContainer = container;

    containerAction?.Invoke(container.Container);

    return ioc;
  }

  [Obsolete("Please use UseSimpleInjector instead. You can app the action directly there.")]
  public static SelratiaDiBuilderSimpleInjector WithInitialContainerSetup(
    this SelratiaDiBuilderSimpleInjector selratiaDiBuilder, Action<Container> containerAction)
  {
    var container = selratiaDiBuilder.InternalSimpleInjectorContainer;

    containerAction.Invoke(container.Container);

    return selratiaDiBuilder;
  }


  [Obsolete("Please use Bind instead.")]
  public static SelratiaDiBuilderSimpleInjector RegisterBindings(this SelratiaDiBuilderSimpleInjector selratiaDiBuilder,
    ColibriDiBindings bindings)
  {
    selratiaDiBuilder.InternalSimpleInjectorContainer.RegisterSelratiaBinding(bindings);

    return selratiaDiBuilder;
  }

  [Obsolete("Please use Bind instead.")]
  public static SelratiaDiBuilderSimpleInjector RegisterBindings<TSelratiaBindings>(
    this SelratiaDiBuilderSimpleInjector selratiaDiBuilder) where TSelratiaBindings : ColibriDiBindings, new()
  {
    selratiaDiBuilder.InternalSimpleInjectorContainer.Bind<TSelratiaBindings>();

    return selratiaDiBuilder;
  }

  public static SelratiaDiBuilderSimpleInjector Bind(this SelratiaDiBuilderSimpleInjector selratiaDiBuilder,
    ColibriDiBindings bindings)
  {
    selratiaDiBuilder.InternalSimpleInjectorContainer.RegisterSelratiaBinding(bindings);

    return selratiaDiBuilder;
  }

  public static SelratiaDiBuilderSimpleInjector Bind<TSelratiaBindings>(
    this SelratiaDiBuilderSimpleInjector selratiaDiBuilder) where TSelratiaBindings : ColibriDiBindings, new()
  {
    selratiaDiBuilder.InternalSimpleInjectorContainer.Bind<TSelratiaBindings>();

    return selratiaDiBuilder;
  }

  public static ISimpleInjectorContainer Complete(this SelratiaDiBuilderSimpleInjector selratiaDiBuilder)
  {
    var simpleInjectorContainer = selratiaDiBuilder.InternalSimpleInjectorContainer;
    // Call this once: a second call registers IObjectFactory again, which SimpleInjector rejects
    // unless AllowOverrides was set to true.
    simpleInjectorContainer.RegisterObjectFactory();
    return simpleInjectorContainer;
  }
}
