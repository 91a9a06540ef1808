using Selratia.SettingsServer.Client;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.ColorHub.Frontend
{
    /// <summary>
    ///     Extension for POS Frontend service classes.
    /// </summary>
    public static class PosFrontendServiceCollectionExtensions
    {
        /// <summary>
        ///     add POS Frontend services
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        public static IServiceCollection AddPosFrontend(this IServiceCollection services)
        {
            // HealthCheckService and the controllers depend on ISettingsServiceClient, so the
            // client must be registered along with them.
            services.AddSettingsServiceClient();
            return services.AddScoped<HealthCheckService>();
        }
    }
}
