/*
 * Adds PlatformServicesMiddleware to the request pipeline. Its place among the other Use calls
 * decides when it runs.
 */
using Microsoft.AspNetCore.Builder;
using Selratia.PlatformServices.Startup.Middlewares;

namespace Selratia.PlatformServices.Startup.Extensions;

public static class AppBuilderExtensions
{
    public static IApplicationBuilder UsePlatformServicesMiddleware(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<PlatformServicesMiddleware>();
    }
}
