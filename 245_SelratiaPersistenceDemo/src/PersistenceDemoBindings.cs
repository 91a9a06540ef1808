/*
 * Registers the embedded-resource demo database provider as the implementation of its interface,
 * so the container can supply it wherever that interface is requested.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Demo.DemoDatabases;

namespace Selratia.Persistence.Demo;

public class PersistenceDemoBindings : ColibriDiBindings
{
	// the registration of the DI container
	public override void Register(IContainer diContainer)
	{
		diContainer.Register<IDemoDatabaseProvider, DemoDatabaseProvider>();
	}
}
