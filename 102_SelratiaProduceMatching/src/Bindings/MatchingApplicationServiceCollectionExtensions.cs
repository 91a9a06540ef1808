/*
 * Wires the matching module into dependency injection: AddMatchingBindings turns on Selratia
 * bindings for the service collection and adds MatchingBindings, whose Register maps the
 * user-group service interface to its implementation.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Produce.Matching.Application.UserGroupContext;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Produce.Matching.Bindings;

public static class MatchingApplicationServiceCollectionExtensions
{
	public static IServiceCollection AddMatchingBindings(this IServiceCollection services)
	{
		services
			.UseSelratiaBindings(LifeStyle.Scoped, true)
			.Add<MatchingBindings>();

		// Returns the same collection so further registrations can be chained.
		return services;
	}
}

public class MatchingBindings : ColibriDiBindings
{
	public override void Register(IContainer container)
	{
		container.Register<IMatchingUserGroupService, MatchingUserGroupService>();
	}
}
