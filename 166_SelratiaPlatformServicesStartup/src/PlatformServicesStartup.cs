/*
 * Configures the ASP.NET Core host for the platform services API, with ConfigureServices
 * registering services and Configure building the request pipeline. ConfigureServices adds
 * optional Application Insights, a "v1.0" Swagger document, a development principal and the "Bff"
 * CORS policy. It hands most registrations to the static AddServices, which in turn calls
 * AddSwagger. Configure likewise hands part of the pipeline to the static ConfigureApp.
 * Configuration and Environment are fixed by the constructor, and ServiceCollection is assigned in
 * ConfigureServices.
 */
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.Entities.Session;
using Selratia.CustomProperties.Infrastructure.DiBindings;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.PlatformServices.Startup.Filters;
using Selratia.PlatformServices.Startup.Interceptors;
using Selratia.PlatformServices.Startup.Services;
using Selratia.Produce.Matching.Bindings;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Controllers;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.DiBindings;
using Selratia.SettingsServer.Client;
using Selratia.Specify.Application.Bindings;
using FluentValidation;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Logging;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.Annotations;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;
using Selratia.PlatformServices.Startup.Extensions;

namespace Selratia.PlatformServices.Startup
{
    public class PlatformServicesStartup
    {
        public PlatformServicesStartup(IConfiguration configuration, IWebHostEnvironment environment)
        {
            Configuration = configuration;
            Environment = environment;
        }

        private IConfiguration Configuration { get; }

        private IWebHostEnvironment Environment { get; }

        private IServiceCollection ServiceCollection { get; set; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            ServiceCollection = services;

            var aiConnectionString = Configuration["ApplicationInsights:ConnectionString"];
            var aiEnvironmentVariable = Configuration["APPLICATIONINSIGHTS_CONNECTION_STRING"];
            // Telemetry is enabled when either key holds a non-blank value. An empty
            // ApplicationInsights:ConnectionString with a set
            // APPLICATIONINSIGHTS_CONNECTION_STRING still turns it on, while both missing or blank
            // skips registration.
            var aiIsInstalled = !string.IsNullOrWhiteSpace(aiConnectionString) || !string.IsNullOrWhiteSpace(aiEnvironmentVariable);
            if (aiIsInstalled)
            {
                services.AddApplicationInsightsTelemetry();
            }

            // AddSwagger calls AddSwaggerGen again, and both setup actions configure the same
            // generator options. The generator therefore describes both "v1.0" and "platform
            // services v1.0", and these filters run for both documents.
            services.AddSwaggerGen(c =>
            {
                c.SwaggerDoc("v1.0", new OpenApiInfo { Title = "Main API v1.0", Version = "v1.0" });
                c.SupportNonNullableReferenceTypes();
                c.UseAllOfToExtendReferenceSchemas();
                c.UseAllOfForInheritance();
                c.OperationFilter<PlatformDocumentFilter>();
                c.OperationFilter<NullableAsRequiredInOutputOperationFilter>();
                c.DocumentFilter<RemoveDuplicateTagsDocumentFilter>();
                // Full type names, namespace included, become schema ids, so two types with the
                // same short name in different namespaces get distinct schemas.
                c.CustomSchemaIds(type => type.ToString());
            });

            AddServices(services, Configuration);

            if (Environment.IsDevelopment())
            {
                // Only in Development, a fixed principal with a group claim and the ConnectAllowed
                // role is registered with the auth library under "1".
                var principal = new ClaimsPrincipal(new ClaimsIdentity(
                    [
                        new Claim(ClaimTypes.GroupSid, Guid.Empty.ToString()),
                        new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id)
                    ]));
                services.AddSelratiaAuthenticationDevPrincipal("1", principal);
            }
            // Defines the "Bff" policy that Configure applies through UseCors. It accepts requests
            // from any origin, with any method and any header.
            services.AddCors(options =>
            {
                options.AddPolicy("Bff",
                    policy =>
                    {
                        policy.AllowAnyOrigin()
                            .AllowAnyMethod()
                            .AllowAnyHeader();
                    });
            });
        }

        public static void AddServices(IServiceCollection services, IConfiguration configuration)
        {
            var sessionTimeOutInSeconds = configuration.GetValue<string>("SessionTimeOutInSeconds");
            // The value is parsed as an invariant-culture integer, so "90" gives 90 seconds, while
            // a missing or non-numeric value such as "15m" falls back to 15 minutes. The result
            // feeds the session settings passed to the auth registration below.
            TimeSpan sessionExpiration = int.TryParse(sessionTimeOutInSeconds, NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds)
                ? TimeSpan.FromSeconds(seconds)
                : TimeSpan.FromMinutes(15);

            var domainServicesDiBindings = new SubProcessesStartupDiBindings();
            services.AddSingleton<HealthService>()
                .AddSettingsServiceClient()
                .AddSelratiaAuthAspNetCore(new ColibriSessionSettings(sessionExpiration))
                .AddLogging();
            services.AddHttpClient();
            // Every HttpClient built by the factory, named or typed, gets a five-minute timeout
            // instead of the HttpClient default of 100 seconds.
            services.ConfigureHttpClientDefaults(builder =>
            {
                builder.ConfigureHttpClient(client =>
                {
                    client.Timeout = TimeSpan.FromMinutes(5);
                });
            });
            services.AddProductionAssessmentBff([domainServicesDiBindings]);
            services.AddSpecifyApplication();
            services.AddSpecifyCustomProperties(configuration);
            services.AddMatchingBindings();
            services.AddSelratiaAuthentication();
            // The handler and problem details registered here take effect through
            // UseExceptionHandler in ConfigureApp.
            services.AddExceptionHandler<GlobalExceptionHandler>();
            services.AddProblemDetails();

            services.AddMvcCore()
                .AddJsonOptions(options =>
                {
                    // Enums are written and read as their names rather than their numbers.
                    options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
                });
            services.AddControllers(options =>
                {
                    // Clearing the providers turns off attribute-based model validation. Input
                    // checks are left to ValidationFilter and to the FluentValidation validators
                    // registered below, though model binding can still add errors to ModelState.
                    options.ModelValidatorProviders.Clear();
                    options.Filters.Add<ValidationFilter>();
                })
                .ConfigureApiBehaviorOptions(options =>
                {
                    // Replaces the automatic 400 response for invalid model state. Each ModelState
                    // error becomes one ProblemDetails, and the response body is the list of them.
                    options.InvalidModelStateResponseFactory =
                    context =>
                    {
                        var responseError = context.ModelState.Values
                            .SelectMany(v => v.Errors)
                            .Select(e =>
                            {
                                try
                                {
                                    // A message holding a JSON-serialized Error supplies Detail
                                    // from its Description and the "code" extension from its Code.
                                    var error = JsonSerializer.Deserialize<Error>(e.ErrorMessage);
                                    var problemDetails = new ProblemDetails
                                    {
                                        Instance = context.HttpContext.Request.Path,
                                        Title = "Validation error",
                                        Status = StatusCodes.Status400BadRequest,
                                        Detail = error!.Description,
                                    };
                                    problemDetails.Extensions.Add("code", error.Code);
                                    problemDetails.Extensions.Add("details", new Dictionary<string, string>());
                                    return problemDetails;
                                }
                                catch (JsonException)
                                {
                                    // Plain-text messages, such as model binding errors, fail to
                                    // parse and are passed through as Detail with code
                                    // "generic_error". Both branches add an empty "details" map,
                                    // so every entry has the same shape.
                                    var problemDetails = new ProblemDetails
                                    {
                                        Instance = context.HttpContext.Request.Path,
                                        Title = "Validation error",
                                        Status = StatusCodes.Status400BadRequest,
                                        Detail = e.ErrorMessage
                                    };
                                    problemDetails.Extensions.Add("code", "generic_error");
                                    problemDetails.Extensions.Add("details", new Dictionary<string, string>());
                                    return problemDetails;
                                }
                            }
                        );

                        // The Select is deferred, so the ProblemDetails objects are built when the
                        // response body is serialized.
                        return new BadRequestObjectResult(responseError);
                    };
                });

            // Registers every FluentValidation validator found in the assembly that defines
            // ProductionAssessmentController.
            services.AddValidatorsFromAssemblyContaining<ProductionAssessmentController>();

            AddSwagger(services);
        }

        private static void AddSwagger(IServiceCollection services)
        {
            services.AddSwaggerGen(c =>
            {
                c.SwaggerDoc("platform services v1.0", new OpenApiInfo
                {
                    Title = "Platform Services API v1.0", Version = "openapi: 3.0.0"
                });
                // Describes the Authorization header as an API-key field, so the Swagger UI
                // expects the whole "Bearer" value to be typed in.
                c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
                {
                    In = ParameterLocation.Header,
                    Description = "Please insert JWT with Bearer into field",
                    Name = "Authorization",
                    Type = SecuritySchemeType.ApiKey
                });
                // Applies the Bearer scheme, with an empty scope list, as a security requirement
                // of the document.
                c.AddSecurityRequirement(doc => new OpenApiSecurityRequirement { { new OpenApiSecuritySchemeReference("Bearer", doc), [] } });
                var currentAssembly = Assembly.GetExecutingAssembly();
                // Looks in the executing assembly's directory for an XML documentation file named
                // after that assembly and after each assembly it references. Union drops duplicate
                // names, and names without an existing file are skipped. Passing true also uses
                // controller comments as tag descriptions.
                var xmlDocs =
                    currentAssembly.GetReferencedAssemblies()
                        .Union([currentAssembly.GetName()])
                        .Select(a => Path.Combine(Path.GetDirectoryName(currentAssembly.Location) ?? string.Empty, $"{a.Name}.xml"))
                        .Where(File.Exists).ToArray();
                Array.ForEach(xmlDocs, d => { c.IncludeXmlComments(d, true); });
                c.UseOneOfForPolymorphism();
                // Swagger annotations are applied to polymorphic subtypes but not to inheritance.
                c.EnableAnnotations(enableAnnotationsForInheritance: false, enableAnnotationsForPolymorphism: true);
            });

            // A process-wide static setting that keeps personally identifiable details out of
            // IdentityModel log and exception messages.
            IdentityModelEventSource.ShowPII = false;
        }


        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                // Added first, so in Development it sees exceptions from every later middleware.
                app.UseDeveloperExceptionPage();
            }

            app.UseSwagger();
            app.UseSwaggerUI(c =>
            {
                // The relative path resolves against the UI page to the "v1.0" document's JSON, so
                // the "platform services v1.0" document is not offered in the UI.
                c.SwaggerEndpoint("v1.0/swagger.json", "Platform Services API V1");
            });
            // ConfigureApp runs before UseRouting, so its middleware sees each request before an
            // endpoint is selected.
            ConfigureApp(app);
            app.UseRouting();
            // CORS sits after routing and before authentication. Authentication comes before
            // authorization, so the user is known when policies are checked.
            app.UseCors("Bff");
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
        }

        public static void ConfigureApp(IApplicationBuilder app)
        {
            // These two middlewares come before the exception handler, so exceptions they throw
            // are not caught by it.
            app.UseSelratiaAuthAspNetCoreInRightOrder();
            app.UsePlatformServicesMiddleware();
            // With no path or handler set, the handler relies on the registered
            // GlobalExceptionHandler and the problem details service. Returning false keeps
            // diagnostics output for every exception, including those a handler deals with.
            app.UseExceptionHandler(new ExceptionHandlerOptions
            {
                SuppressDiagnosticsCallback = _ => false
            });
        }
    }
}
