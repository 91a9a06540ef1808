/*
 * Adapts a SimpleInjector Container to the framework's registration interface. The constructor
 * creates a TFactory bound to the container. Every Register overload maps the framework's
 * LifeStyle to a SimpleInjector Lifestyle through GetLifestyle before delegating. Bindings classes
 * pass through RegisterSelratiaBinding or the explicit Bind, which record each bindings type so a
 * repeat is logged and skipped. SessionLifeStyle must be set before any Session registration, and
 * AllowOverrides before any duplicate registration.
 */
#region

using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using SimpleInjector;

#endregion

namespace Selratia.Framework.SimpleInjector;

public class SimpleInjectorContainer<TFactory> : ISimpleInjectorContainerInternal
  where TFactory : SimpleInjectorObjectFactory, new()
{
  /// <summary>
  /// Holds the bindings types already registered; it is also the lock object that serializes
  /// bindings registration.
  /// </summary>
  private readonly HashSet<Type> registeredSelratiaBindings = [];
  private readonly SimpleInjectorObjectFactory factory;
  private readonly IColibriLogger diBootstrapLogger;

  public global::SimpleInjector.Container Container { get; } = new();
  public global::SimpleInjector.Lifestyle SessionLifeStyle  { get; set; }

  internal SimpleInjectorContainer(IColibriLogger diBootstrapLogger)
  {
    this.diBootstrapLogger = diBootstrapLogger;
    // The constructor itself makes this factory the global service locator, so every new container
    // replaces the one before.
    // The parts' bindings hand stateless Transient helpers (IProductInfoHelper, ISerializationService,
    // IStreamCompressor ...) to Singletons; the programs turn verification off, and this keeps
    // SimpleInjector from refusing those pairs when it resolves them.
    Container.Options.SuppressLifestyleMismatchVerification = true;
    factory                =  new TFactory();
    factory.Container      =  Container;

    ColibriDependencyInjection.UseAsServiceLocator(factory);
  }

  void ISimpleInjectorContainerInternal.RegisterObjectFactory()
  {
    // The lambda returns the one factory instance, so IObjectFactory resolves to the same object
    // the service locator holds.
    Container.Register<IObjectFactory>(() => factory, Lifestyle.Singleton);
  }

  void ISimpleInjectorContainerInternal.RegisterSelratiaBinding(ColibriDiBindings bindingDefinition)
  {
    // The type is recorded before Register runs and the lock is reentrant. So a bindings class
    // whose Register binds itself again, directly or through another class, gets a warning instead
    // of recursing.
    lock (registeredSelratiaBindings)
    {
      var type = bindingDefinition.GetType();

      if (registeredSelratiaBindings.Contains(type))
      {
        diBootstrapLogger.WarnFormat("Attempted to register the same bindings class twice: '{0}'", type.Name);
        return;
      }

      registeredSelratiaBindings.Add(type);

      bindingDefinition.Register(this);
    }
  }

  /// <summary>
  /// Calls made through ISelratiaServiceCollection reach this method rather than the public
  /// Bind&lt;TBindings&gt;; both skip a repeated bindings type the same way.
  /// </summary>
  void ISelratiaServiceCollection.Bind<TBindings>()
  {
    lock (registeredSelratiaBindings)
    {
      // The instance is built before the duplicate check, so its constructor runs even when the
      // type is then skipped.
      var bindingDefinition = new TBindings();
      var type              = typeof(TBindings);

      if (registeredSelratiaBindings.Contains(type))
      {
        diBootstrapLogger.WarnFormat("Attempted to register the same bindings class twice: '{0}'", type.Name);
        return;
      }

      registeredSelratiaBindings.Add(type);

      bindingDefinition.Register(this);
    }
  }

  public void Register<TInterface, TImplementation>()
    where TInterface : class
    where TImplementation : class, TInterface
  {
    Container.Register<TInterface, TImplementation>();
  }

  public void Register<TInterface, TImplementation>(LifeStyle lifestyle)
    where TInterface : class
    where TImplementation : class, TInterface
  {
    Container.Register<TInterface, TImplementation>(GetLifestyle(lifestyle));
  }

  /// <summary>
  /// Parameterless overloads here and at Register(Type, Type) default to LifeStyle.Transient.
  /// </summary>
  public void Register<TImplementation>()
    where TImplementation : class
  {
    Register<TImplementation>(LifeStyle.Transient);
  }


  public void Register<TImplementation>(LifeStyle lifestyle)
    where TImplementation : class
  {
    Container.Register<TImplementation>(GetLifestyle(lifestyle));
  }

  public void Register<TInterface>(LifeStyle lifestyle, Func<IObjectFactory, TInterface> creator)
    where TInterface : class
  {
    // creator is called at each resolution the lifestyle requires, receiving this container's
    // factory.
    Container.Register(() => creator(factory), GetLifestyle(lifestyle));
  }

  public void Register<TInterface>(LifeStyle lifestyle, Func<TInterface> creator)
    where TInterface : class
  {
    Container.Register(creator, GetLifestyle(lifestyle));
  }

  public void Register(Type interfaceType, Type implementationType, LifeStyle lifestyle)
  {
    Container.Register(interfaceType, implementationType, GetLifestyle(lifestyle));
  }

  public void Register(Type interfaceType, Type implementationType)
  {
    Register(interfaceType, implementationType, LifeStyle.Transient);
  }


  public void RegisterConditional(Type            interfaceType, Type implementationType, LifeStyle lifeStyle,
    Predicate<IPredicateContext> predicate)
  {
    // Only Handled is copied into the framework context. The predicate can tell whether an earlier
    // conditional registration already answered this service type, but sees nothing else of the
    // SimpleInjector context.
    Container.RegisterConditional(interfaceType,
      implementationType,
      GetLifestyle(lifeStyle),
      c => predicate(FromDiPredicateContext(c)));
  }

  public void RegisterConditional<TInterface, TImplementation>(LifeStyle                  lifeStyle,
    Predicate<IPredicateContext> predicate)
    where TInterface : class
    where TImplementation : class, TInterface
  {
    RegisterConditional(typeof(TInterface), typeof(TImplementation), lifeStyle, predicate);
  }

  public void RegisterConditional<TInterface, TImplementation>(Predicate<IPredicateContext> predicate)

    where TInterface : class
    where TImplementation : class, TInterface
  {
    RegisterConditional(typeof(TInterface), typeof(TImplementation), LifeStyle.Transient, predicate);
  }


  /// <summary>
  /// Write-only; set it to true before registering a service a second time, or SimpleInjector
  /// rejects the duplicate.
  /// </summary>
  public bool AllowOverrides
  {
    set => Container.Options.AllowOverridingRegistrations = value;
  }

  public void Bind<TBindings>()
    where TBindings : ColibriDiBindings, new()
  {
    var bindings = new TBindings();
    ((ISimpleInjectorContainerInternal)this).RegisterSelratiaBinding(bindings);
  }

  public void Bind(ColibriDiBindings bindings)
  {
    ((ISimpleInjectorContainerInternal)this).RegisterSelratiaBinding(bindings);
  }


  public IObjectFactory ObjectFactory => factory;

  /// <summary>
  /// Runs at registration time, not at resolution. Registering with LifeStyle.Session while
  /// SessionLifeStyle is unset throws InvalidOperationException from the Register call itself, and
  /// an unmapped enum value throws NotImplementedException.
  /// </summary>
  private Lifestyle GetLifestyle(LifeStyle lifeStyle)
  {
    switch (lifeStyle)
    {
      case LifeStyle.Singleton: return Lifestyle.Singleton;
      case LifeStyle.Transient: return Lifestyle.Transient;
      case LifeStyle.Scoped:    return Lifestyle.Scoped;
      case LifeStyle.Session:
        if (SessionLifeStyle == null)
        {
          throw new InvalidOperationException("SessionLifeStyle not defined. Please set the Property SessionLifeStyle!");
        }

        return SessionLifeStyle;

      default: throw new NotImplementedException("Case not covered");
    }
  }

  private ColibriDiPredicateContext FromDiPredicateContext(PredicateContext predicateContext)
  {
    return new ColibriDiPredicateContext {Handled = predicateContext.Handled};
  }
}
