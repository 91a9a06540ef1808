/*
 * Registers the settings-server client and a scoped HealthService, which the health controller
 * takes in its constructor; Startup calls this while configuring services.
 */
using Selratia.Produce.ProductionAssessment.Frontend.Service;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Produce.ProductionAssessment.Frontend;

public static class PaFrontendServiceCollectionExtensions
{
    public static IServiceCollection AddFrontendServices(this IServiceCollection services)
    {
        return services
            .AddSettingsServiceClient()
            .AddScoped<HealthService>();
    }
}
