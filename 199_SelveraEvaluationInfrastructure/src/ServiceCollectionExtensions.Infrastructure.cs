/*
 * Registers the evaluation infrastructure with dependency injection: a database context provider,
 * four repositories with read-only views, several providers, the job queries and the import/export
 * services. Everything registered directly here is scoped, so each scope shares one instance of
 * each.
 */
using Selratia.ImportExportTools.Infrastructure.IocBindings;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Selvera.Evaluation.Infrastructure.Providers;
using Selvera.Evaluation.Infrastructure.Queries;
using Selvera.Evaluation.Infrastructure.Repositories;
using Microsoft.Extensions.DependencyInjection;

namespace Selvera.Evaluation.Infrastructure;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// The extension block makes AddInfrastructureServices callable as an instance method on any
    /// IServiceCollection.
    /// </summary>
    extension(IServiceCollection services)
    {
        public IServiceCollection AddInfrastructureServices()
        {
            services.AddScoped<IDbContextProvider<EvaluationDbContext>, DbContextProvider>();

            services.AddScoped<IJobRepository, JobRepository>();
            // The read-only interface is resolved through the read-write registration, so within
            // one scope both interfaces return the same JobRepository instance instead of two
            // separate ones. The next three repositories follow the same pattern.
            services.AddScoped<IJobReadOnlyRepository>(provider => provider.GetRequiredService<IJobRepository>());

            services.AddScoped<ITemplateRepository, TemplateRepository>();
            services.AddScoped<ITemplateReadOnlyRepository>(provider => provider.GetRequiredService<ITemplateRepository>());

            services.AddScoped<IImportedColorRepository, ImportedColorRepository>();
            services.AddScoped<IImportedColorReadOnlyRepository>(provider => provider.GetRequiredService<IImportedColorRepository>());

            services.AddScoped<IBatchRepository, BatchRepository>();
            services.AddScoped<IBatchReadOnlyRepository>(provider => provider.GetRequiredService<IBatchRepository>());


            services.AddScoped<IEvaluationDatabaseProvider, EvaluationDatabaseProvider>();
            services.AddScoped<ISettingsServiceProvider, SettingsServiceProvider>();
            services.AddScoped<ITokenClaimsProvider, TokenClaimsProvider>();
            services.AddScoped<IUserGroupScope, UserGroupScope>();

            // Queries
            services.AddScoped<IJobQueries, JobQueries>();
            services.AddScoped<IJobPassFailQueries, JobPassFailQueries>();
            services.AddScoped<IJobPreviewGridQueries, JobPreviewGridQueries>();

            // Import / Export
            services.AddImportExport();

            // Returning the same collection lets callers chain further registrations.
            return services;
        }
    }
}
