/*
 * Configures the web host in two phases the framework calls in order. ConfigureServices registers
 * controllers with the shared JSON settings, auth and role-based policies, the application and
 * infrastructure layers, reflected validators, API versioning, Swagger, CORS, health checks and
 * exception handling. Configure then builds the middleware pipeline that uses them, and its
 * versioning provider comes from those registrations. Middleware order matters: Swagger and auth
 * setup come first, then routing, CORS, authentication and authorization, and finally the
 * endpoints.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Framework.Abstractions;
using Selratia.Permissions;

using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.Extensions.Options;
using Swashbuckle.AspNetCore.SwaggerGen;
using FluentValidation;
using Selratia.Compute.Attributes.Infrastructure.DependencyInjection;
using Selratia.Compute.Infrastructure;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.SettingsServer.Client;
using Selvera.Evaluation.API.Internal.Authorization;
using Selvera.Evaluation.API.Internal.Exceptions;
using Selvera.Evaluation.API.Internal.Filters;
using Selvera.Evaluation.API.Internal.JsonSerialization;
using Selvera.Evaluation.API.Swagger;
using Selvera.Evaluation.Application;
using Selvera.Evaluation.Application.Validators.Interfaces;
using Selvera.Evaluation.Infrastructure;

namespace Selvera.Evaluation.API
{
    public class Startup
    {
        private readonly IWebHostEnvironment _env;
        private readonly IConfiguration _config;

        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            _env = env;
            _config = configuration;
        }

        private bool HasAzureMonitorConnectionString()
        {
            if (!string.IsNullOrWhiteSpace(_config["AzureMonitor:ConnectionString"])) return true;
            if (!string.IsNullOrWhiteSpace(_config["APPLICATIONINSIGHTS_CONNECTION_STRING"])) return true;

            return false;
        }

        /// <summary>
        /// Services for what Configure and the controllers use: the evaluation application's and infrastructure's registrations, the
        /// settings-server client, auth, controllers with the validation filter, API versioning and
        /// swagger, the "CorsPolicy" for the evaluation front end, health checks and the exception
        /// handler.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            // Every controller action passes through ValidationActionFilter. MVC's request and
            // response JSON get the same settings as JsonSerializerOptionsConfigurator.
            services.AddControllers(options => options.Filters.Add<ValidationActionFilter>())
                .AddJsonOptions(options => JsonSerializerOptionsConfigurator.Configure(options.JsonSerializerOptions));
            // Registered so the container can build it per request with its scoped dependency.
            // This line alone does not attach it to any action.
            services.AddScoped<UserGroupScopeActionFilter>();

            services.AddSettingsServiceClient()
                .AddSelratiaAuthAspNetCore()
                .AddSelratiaAuthentication();
            // The web hosts' licence manager, as the other servers register it.
            services.AddSingleton<ILicenseManager, LicenseManagerWeb>();
            services.AddDevPrincipal(_env);
            // Each policy requires a role named by the permission's Id, so endpoints naming these
            // policies refuse callers without that role.
            services.AddAuthorization(options =>
            {
                options.AddPolicy(EvaluationAuthorizationPolicies.EditPaintTemplate,
                    policy => policy.RequireRole(Permission.EvaluationPaintTemplateEdit.Id));
                options.AddPolicy(EvaluationAuthorizationPolicies.ArchiveEvaluation,
                    policy => policy.RequireRole(Permission.EvaluationStatusArchived.Id));
            });

            services.AddApplicationServices();
            services.AddInfrastructureServices();
            services.AddColorimetry();
            services.AddAttributes();

            // The application layer's request validators, resolved by ValidationActionFilter as IValidator<T>.
            foreach (var validatorType in typeof(IDtoValidator).Assembly.GetTypes()
                         .Where(t => typeof(IDtoValidator).IsAssignableFrom(t) && t is { IsClass: true, IsAbstract: false }))
            {
                // Only concrete IDtoValidator classes in that assembly are scanned. Each closed
                // IValidator<T> they implement gets its own scoped registration, so a class
                // validating two DTO types is registered twice.
                foreach (var validatorInterface in validatorType.GetInterfaces()
                             .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IValidator<>)))
                {
                    services.AddScoped(validatorInterface, validatorType);
                }
            }

            // Requests with no version are served as 1.0, and supported versions are reported in
            // response headers.
            services.AddApiVersioning(options =>
                {
                    options.DefaultApiVersion = new Asp.Versioning.ApiVersion(1, 0);
                    options.AssumeDefaultVersionWhenUnspecified = true;
                    options.ReportApiVersions = true;
                })
                .AddMvc()
                .AddApiExplorer(options =>
                {
                    // The 'v'VVV format names groups such as v1 for 1.0 or v1.1 for 1.1. These
                    // names become the Swagger document names used in Configure.
                    options.GroupNameFormat = "'v'VVV";
                    options.SubstituteApiVersionInUrl = true;
                });
            services.AddSwaggerGen();
            services.AddTransient<IConfigureOptions<SwaggerGenOptions>, ConfigureSwaggerOptions>();

            // The desktop passes the front end's address as --EvaluationFrontendUrl.
            var frontendUrl = _config["EvaluationFrontendUrl"];
            // Any method and header are allowed, but no origin is allowed until
            // EvaluationFrontendUrl is set. Then only that origin may call, with credentials. Its
            // trailing slash is trimmed because browsers send Origin without one.
            services.AddCors(o => o.AddPolicy("CorsPolicy", builder =>
            {
                builder.AllowAnyMethod()
                    .AllowAnyHeader();
                if (!string.IsNullOrWhiteSpace(frontendUrl))
                {
                    builder.WithOrigins(frontendUrl.TrimEnd('/')).AllowCredentials();
                }
            }));

            services.AddHealthChecks();
            // The parameterless UseExceptionHandler in Configure relies on these registrations.
            // ExceptionHandler is offered each unhandled exception, and otherwise the
            // problem-details service writes the response.
            services.AddExceptionHandler<ExceptionHandler>();
            services.AddProblemDetails();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment environment,
            Asp.Versioning.ApiExplorer.IApiVersionDescriptionProvider apiVersionDescriptionProvider)
        {
            // Development shows the detailed exception page. Other environments use the registered
            // handler and send HSTS headers.
            if (environment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler();
                app.UseHsts();
            }

            // Swagger is served in every environment and sits ahead of the authentication
            // middleware below.
            app.UseSwagger();
            app.UseSwaggerUI(c =>
            {
                // Adds one UI entry per API version, e.g. /swagger/v1/swagger.json for group v1.
                foreach (var description in apiVersionDescriptionProvider.ApiVersionDescriptions)
                {
                    c.SwaggerEndpoint($"/swagger/{description.GroupName}/swagger.json",
                        $"Evaluation API {description.GroupName}");
                }
            });

            app.UseSelratiaAuthAspNetCoreInRightOrder();

            app.UseHttpsRedirection();

            app.UseRouting();
            // CORS sits after routing and before authentication, so preflight requests get their
            // headers without credentials. Authorization follows authentication so it sees the
            // caller and the endpoint routing chose.
            app.UseCors("CorsPolicy");
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                // /health runs every registered check and writes a detailed JSON body. /ping keeps
                // the default writer, which returns only the overall status text.
                endpoints.MapHealthChecks("/health", new HealthCheckOptions
                {
                    Predicate = _ => true,
                    ResponseWriter = HealthChecks.UI.Client.UIResponseWriter.WriteHealthCheckUIResponse,
                });
                endpoints.MapHealthChecks("/ping");
            });
        }
    }
}
