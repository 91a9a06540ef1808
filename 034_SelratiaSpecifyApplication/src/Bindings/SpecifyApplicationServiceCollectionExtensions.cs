using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Specify.Application.Bindings;

public static class SpecifyApplicationServiceCollectionExtensions
{
	/// <summary>
	/// Entry point for hosts on Microsoft.Extensions.DependencyInjection; returns the same
	/// collection for chaining.
	/// </summary>
	public static IServiceCollection AddSpecifyApplication(this IServiceCollection services)
	{
		// Applies the thread-scoped lifestyle and flag to the bindings added here.
		services.UseSelratiaBindings(LifeStyle.ThreadScoped, true).Add<SpecifyApplicationBindings>();
		return services;
	}
}
