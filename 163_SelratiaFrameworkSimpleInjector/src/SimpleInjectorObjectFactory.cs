/*
 * Resolves objects from the SimpleInjector container set in Container, which the container's
 * constructor fills in; each Create overload throws InvalidOperationException while Container is
 * null.
 */
#region

using Selratia.Framework.DependencyInjection;
using SimpleInjector;

#endregion

namespace Selratia.Framework.SimpleInjector;

public class SimpleInjectorObjectFactory : ObjectFactoryCore
{
  internal Container? Container;

  public override T Create<T>()
  {
    if (Container == null)
    {
      throw new InvalidOperationException("Factory seems to be independent of a container. Please init with a container.");
    }

    return Container.GetInstance<T>();
  }

  public override T? Create<T>(Type targetType) where T : class
  {
    if (Container == null)
    {
      throw new InvalidOperationException("Factory seems to be independent of a container. Please init with a container.");
    }

    // Returns null rather than throwing when the resolved instance is not a T.
    return Container.GetInstance(targetType) as T;
  }

  public override object Create(Type serviceType)
  {
    if (Container == null)
    {
      throw new InvalidOperationException("Factory seems to be independent of a container. Please init with a container.");
    }

    return Container.GetInstance(serviceType);
  }

  public override Type? GetBinding(Type serviceType)
  {
    // Reports the implementation type SimpleInjector has for serviceType, or null when it returns
    // no registration.
    return Container!.GetRegistration(serviceType)?.Registration.ImplementationType;
  }
}
