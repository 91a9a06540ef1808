/*
 * Gathers the application's service bindings and the infrastructure's bindings into one
 * registration pass, services first.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Specify.Infrastructure;

namespace Selratia.Specify.Application.Bindings;

public class SpecifyApplicationBindings : ColibriDiBindings
{
	public override void Register(IContainer container)
	{
		SpecifyServiceBindings.Register(container);
		SpecifyInfrastructureBindings.Register(container);
	}
}
