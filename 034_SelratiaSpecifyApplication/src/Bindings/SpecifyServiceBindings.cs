/*
 * Binds the standard service interface to its one implementation as a singleton, so the container
 * builds a single StandardService and its repository dependency once.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Specify.Application.Services;
using Selratia.Specify.Application.Services.Interfaces;

namespace Selratia.Specify.Application.Bindings;

public static class SpecifyServiceBindings
{
	public static void Register(IContainer container)
	{
		//Standard
		container.Register<IStandardService, StandardService>(LifeStyle.Singleton);
	}
}
