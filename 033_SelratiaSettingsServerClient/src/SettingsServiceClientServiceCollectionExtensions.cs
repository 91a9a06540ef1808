using Microsoft.Extensions.DependencyInjection;

namespace Selratia.SettingsServer.Client
{
    /// <summary>
    /// Registers the settings server client, configured from the host's configuration
    /// (SettingsServer_ApplicationUri, SettingsServer_ApiKey, ...).
    /// </summary>
    public static class SettingsServiceClientServiceCollectionExtensions
    {
        public static IServiceCollection AddSettingsServiceClient(this IServiceCollection services)
        {
            // Singletons, so the settings cache and the SignalR connection are shared by all users.
            services.AddSingleton<IHttpClientProvider, HttpClientProvider>();
            services.AddSingleton<ICacheStateService, InjectableSignalRClient>();
            services.AddSingleton<ISettingsServiceClient, InjectableSettingsServiceClient>();
            return services;
        }
    }
}
