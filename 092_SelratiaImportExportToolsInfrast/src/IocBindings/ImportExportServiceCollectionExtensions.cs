/*
 * Adds the import/export bindings to a service collection through the Selratia binding bridge,
 * plus logging for the exporters' ILogger dependencies, and returns the same collection for
 * chaining.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.ImportExportTools.Infrastructure.IocBindings;

public static class ImportExportServiceCollectionExtensions
{
    public static IServiceCollection AddImportExport(this IServiceCollection services)
    {
        services.UseSelratiaBindings().Add<ImportExportBindings>();
        services.AddLogging();

        return services;
    }
}
