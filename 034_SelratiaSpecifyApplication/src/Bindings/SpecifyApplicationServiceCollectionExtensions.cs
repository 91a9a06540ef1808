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
		// Applies the scoped lifestyle (the framework has no thread-scoped one) and flag to the bindings added here.
		services.UseSelratiaBindings(LifeStyle.Scoped, true).Add<SpecifyApplicationBindings>();
		return services;
	}
}
