/*
 * Resolves an IAuthorizationRepository through the injected object factory. Each Create call goes
 * to that factory, and nothing is cached in this class.
 */
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Root;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.Factories;

public class LoginControllerFactory : ILoginControllerFactory
{
	private readonly IObjectFactory objectFactory;

	public LoginControllerFactory(IObjectFactory objectFactory) => this.objectFactory = objectFactory;

	public IAuthorizationRepository Create() => objectFactory.Create<IAuthorizationRepository>();
}
