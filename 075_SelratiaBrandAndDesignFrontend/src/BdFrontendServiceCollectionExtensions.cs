/*
 * Registers the settings-server client and a scoped HealthService, returning the same collection
 * so further registrations can be chained.
 */
using Selratia.BrandAndDesign.Frontend.Service;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.BrandAndDesign.Frontend;

public static class BdFrontendServiceCollectionExtensions
{
    public static IServiceCollection AddBdFrontend(this IServiceCollection services)
    {
        services.AddSettingsServiceClient().AddScoped<HealthService>();
        return services;
    }
}
