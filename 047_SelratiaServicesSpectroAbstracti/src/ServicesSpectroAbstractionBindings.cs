/*
 * Registers this assembly's spectro services with the dependency-injection container. The message
 * factory is transient, so each resolve gets a new instance, while the converter, the secret
 * service and the REST client service are singletons shared for the container's lifetime.
 */
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.SpectroAbstraction;

public class ServicesSpectroAbstractionBindings : ColibriDiBindings
{
  public override void Register(IContainer diContainer)
  {
    diContainer.Register<ISpectroMessageFactory, SpectroMessageFactory>(LifeStyle.Transient);
    diContainer.Register<IReadOnlySpectroMessageConverter, ReadOnlySpectroMessageConverter>(LifeStyle.Singleton);
    diContainer.Register<ISpectroClientSecretService, SpectroClientSecretService>(LifeStyle.Singleton);
    diContainer.Register<IWebPlatformSpectroRestClientService, WebPlatformSpectroRestClientService>(LifeStyle.Singleton);
  }
}
