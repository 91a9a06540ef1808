/*
 * Registers the REST controller classes in the dependency-injection container with a scoped
 * lifetime, so a resolved controller is shared within one request scope. The same collection is
 * returned, so further registrations can be chained.
 */
using System.Runtime.CompilerServices;
using Selratia.ColorHub.Controllers.RestControllers;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.ColorHub.Controllers;

public static class PosControllerServiceCollectionExtensions
{
    /// <summary>
    /// Only the controller types themselves are added, so the services they depend on, such as
    /// BackupService and IBrandService, have to be in the container by other means for these
    /// controllers to resolve.
    /// </summary>
    public static IServiceCollection AddPosControllers(this IServiceCollection serviceCollection)
    {
        return serviceCollection
            .AddScoped<PingController>()
            .AddScoped<MaintenanceController>()
            .AddScoped<PosSettingsController>()
            .AddScoped<RecipeController>()
            .AddScoped<ColorAssignmentController>()
            .AddScoped<ShadesController>()
            .AddScoped<ProductsController>()
            .AddScoped<ShadePropertyTypeController>()
            .AddScoped<HealthCheckController>()
            .AddScoped<LinksController>()
            .AddScoped<RestoreController>()
            .AddScoped<DirectTrackController>()
            .AddScoped<FastTrackController>()
            .AddScoped<FastTrackController>()
            .AddScoped<DealerPackageController>()
            .AddScoped<DbVersionController>()
            .AddScoped<CollectionsController>()
            .AddScoped<BrandController>()
            .AddScoped<BackupController>();
    }
}
