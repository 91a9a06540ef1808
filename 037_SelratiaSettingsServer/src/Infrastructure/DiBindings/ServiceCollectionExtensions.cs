/*
 * Registers the database-backed settings repositories, their facades, the context provider and the
 * SignalR hub with dependency injection. Every registration is transient, so each resolution
 * builds a new instance.
 */
using Selratia.SettingsServer.Adapters.Facades;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Infrastructure.Db.Context;
using Selratia.SettingsServer.Infrastructure.Db.Repositories;
using Selratia.SettingsServer.Infrastructure.Hub;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.SettingsServer.Infrastructure.DiBindings
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddSettingsServer(this IServiceCollection serviceCollection)
		{
			serviceCollection.AddTransient<ICustomSettingsRepository, CustomSettingsRepository>();
			serviceCollection.AddTransient<IPlatformSettingsRepository, PlatformSettingsRepository>();
			serviceCollection.AddTransient<CustomSettingsFacade>();
			serviceCollection.AddTransient<PlatformSettingsFacade>();
			serviceCollection.AddTransient<ISettingsContextProvider, SettingsContextProvider>();
			// Registering the hub lets it be injected outside SignalR dispatch, which its
			// ClearCacheAsync supports through the hub context.
			serviceCollection.AddTransient<SettingsHub>();

			return serviceCollection;
		}
	}
}
