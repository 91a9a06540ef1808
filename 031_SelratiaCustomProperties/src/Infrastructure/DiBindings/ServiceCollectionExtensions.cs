/*
 * Registers the custom properties service with dependency injection through one public entry
 * point, which delegates to the persistence setup. That setup binds and validates the cache
 * settings, wires the connection string and DbContext providers, and maps each facade interface to
 * its repository. It also registers the controllers, a shared invalidation token store and a
 * caching filter, then turns on in-memory caching and MVC controllers.
 */
using System.Threading.Channels;
using Selratia.CustomProperties.Adapters.Facades;
using Selratia.CustomProperties.Domain.Settings;
using Selratia.CustomProperties.Infrastructure.Controllers;
using Selratia.CustomProperties.Infrastructure.Filters;
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Repositories;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Selratia.CustomProperties.Infrastructure.DiBindings;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddSpecifyCustomProperties(this IServiceCollection services,
        IConfiguration configuration)
    {
        return services
            .AddCustomPropertiesPersistence(configuration);
    }

    private static IServiceCollection AddCustomPropertiesPersistence(this IServiceCollection services,
        IConfiguration configuration)
    {
        // ValidateOnStart checks the bound CacheSettings against their data annotations when the
        // host starts, so bad configuration stops startup instead of failing on first use.
        services
            .AddOptions<CacheSettings>()
            .Bind(configuration.GetSection("CacheSettings"))
            .ValidateDataAnnotations()
            .ValidateOnStart();

        services.AddScoped<IConnectionStringProvider, SettingsServiceConnectionStringProvider>();
        services.AddScoped<IDbContextProvider, DbContextProvider>();

        // Functionality.
        services.AddScoped<IPropertyEnumerationFacade, PropertyEnumerationRepository>();
        services.AddScoped<IPropertyTypeFacade, PropertyTypeRepository>();
        services.AddScoped<TranslationRepository>();

        // Controllers.
        services.AddScoped<PingController>();
        services.AddScoped<PropertyTypeController>();
        services.AddScoped<PropertyEnumerationController>();

        // A singleton, so every request scope sees the same invalidation tokens, while the filter
        // itself is created per request.
        services.AddSingleton<CacheInvalidationTokenStore>();
        services.AddScoped<CachingActionFilter>();

        services.AddMemoryCache();
        
        services.AddControllers(options =>
        {
            options.Filters.Add<CachingActionFilter>(); // gilt für alle Controller
        });
        
        return services;
    }
}
