/*
 * Registers the application layer's services in the dependency injection container and, in
 * Development only, a fixed authenticated principal. AddApplicationServices adds HTTP context
 * access, the HTTP client factory and an in-memory cache, then maps interfaces to implementations
 * with a scoped lifetime. Each request scope therefore gets one instance of each service, shared
 * by everything that resolves it within that scope. Facades are registered by concrete type, so
 * consumers must inject the class itself. AddDevPrincipal checks the host environment before
 * adding anything, and both methods return the same collection for chaining.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selvera.Evaluation.Application.Computation;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Facades;
using Selvera.Evaluation.Application.ExternalServices;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Selvera.Evaluation.Application.Queries;
using Selvera.Evaluation.Application.Queries.Interfaces;
using Selvera.Evaluation.Application.Services;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selratia.Compute.Abstractions.Interfaces;
using Selratia.Compute.Services.Limits;
using System;
using System.Security.Claims;
using Selratia.Permissions;

namespace Selvera.Evaluation.Application;

/// <summary>
/// Extension methods for registering application services in the DI container.
/// </summary>
public static class ServiceCollectionExtensions
{
    #region Public Methods

    /// <summary>
    /// Registers all application services.
    /// </summary>
    /// <param name="services">The service collection.</param>
    /// <returns>The service collection for fluent chaining.</returns>
    public static IServiceCollection AddApplicationServices(this IServiceCollection services)
    {
        // Lets scoped services read the current request, including its user claims, outside of
        // controllers.
        _ = services.AddHttpContextAccessor();

        // Registers IHttpClientFactory, so services can create HttpClient instances without
        // managing handler lifetimes themselves.
        _ = services.AddHttpClient();

        // Scoped services live for one request scope; resolving them from a singleton fails scope
        // validation in Development.
        _ = services.AddScoped<IJobService, JobService>();
        _ = services.AddScoped<ITemplateService, TemplateService>();
        _ = services.AddScoped<IDatabaseService, DatabaseService>();
        _ = services.AddScoped<ISettingsService, SettingsService>();

        _ = services.AddScoped<IConcernAccessorService, ConcernAccessorService>();
        _ = services.AddScoped<IExternalPlatformService, ExternalPlatformService>();

        // Facades have no interface mapping, so they can only be resolved by their concrete class.
        _ = services.AddScoped<PropertyFacade>();
        _ = services.AddScoped<MockAttributeDataFacade>();
        _ = services.AddScoped<JobPreviewGridDataFacade>();
        _ = services.AddScoped<JobColorDifferencePlotDataFacade>();
        _ = services.AddScoped<JobBatchFacade>();

        _ = services.AddScoped<IGetJobsSummaryQueryHandler, GetJobsSummaryQueryHandler>();

        _ = services.AddScoped<IImportService, ImportService>();
        _ = services.AddScoped<IMeasuredColorService, MeasuredColorService>();
        _ = services.AddScoped<IBatchService, BatchService>();
        _ = services.AddScoped<IExportService, ExportService>();

        // IMemoryCache is a singleton, so entries written during one request are visible to scoped
        // services in later requests.
        _ = services.AddMemoryCache();

        _ = services.AddScoped<IUserGroupService, UserGroupService>();

        _ = services.AddScoped<ICoordinateCalculator, CoordinateCalculator>();
        _ = services.AddScoped<ILabChDifferenceCalculator, LabChDifferenceCalculator>();
        _ = services.AddScoped<IColorDiffWrapperService, ColorDiffWrapperService>();

        _ = services.AddScoped<IHealthService, HealthService>();

        // Returns the same instance that was passed in, so further registrations can be chained
        // onto it.
        _ = services.AddScoped<IAttributeEvaluator, AttributeEvaluator>();
        return services;
    }

    /// <summary>
    /// Development-only principal: sets User.Identity.IsAuthenticated=true without validating headers,
    /// yet still injects the same claims the real provider would.
    /// </summary>
    public static IServiceCollection AddDevPrincipal(
        this IServiceCollection services,
        IWebHostEnvironment env)
    {
        // Outside Development the collection is returned unchanged.
        if (env.IsDevelopment())
        {
            // The principal carries Sid and GroupSid claims built from the fixed GUIDs below and a
            // name derived from the OS user running the process. Only the three permission ids
            // listed are added as Role claims, so any check against a different permission fails
            // for this user. The user id "1" is passed separately from the claims.
            _ = services.AddSelratiaAuthenticationDevPrincipal(
                userId: "1",
                claimsPrincipal: new ClaimsPrincipal(
                        new ClaimsIdentity(
                            [
                                new Claim(ClaimTypes.Sid, DevUserSid.ToString()),
                                new Claim(ClaimTypes.GroupSid, DevUserGroupSid.ToString()),
                                new Claim(ClaimTypes.Name, Environment.UserName + "@company.example"),

                                new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id),
                                new Claim(ClaimTypes.Role, Permission.EvaluationPaintTemplateEdit.Id),
                                new Claim(ClaimTypes.Role, Permission.EvaluationStatusArchived.Id)
                            ]))
               );
        }

        return services;
    }
    #endregion
    #region Private Fields
    /// <summary>
    /// Fixed values keep the development user and group identity the same across restarts; they are
    /// parsed once, when the type is initialized.
    /// </summary>
    private static readonly Guid DevUserSid = Guid.Parse("C60282A5-CB00-4E3B-9D42-2580412C6A47");
    private static readonly Guid DevUserGroupSid = Guid.Parse("B9FCAE72-BE4D-41D4-BA25-263E3316FFE7");
    #endregion
}
