/*
 * Wires the PDF-creator web host. ConfigureServices registers MVC with camel-case Newtonsoft JSON,
 * optional telemetry, Swagger, CORS and the authentication services. It also creates the
 * SimpleInjector container and stores it in a field. Configure then requires that container and
 * builds the pipeline: it attaches the container, adds port logging on start-up, exception
 * handling, CORS, Swagger, routing, the PDF-creator middleware and endpoints. The runtime must
 * call ConfigureServices before Configure, or Configure throws. A nested group repository
 * satisfies the interface by throwing NotSupportedException from every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.Entities.ColibriUser;
using Selratia.AspNet;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Pdf;
using Selratia.Framework;
using Selratia.Framework.SimpleInjector;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;
using Selratia.Services.Auth;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SimpleInjector;

namespace Selratia.Startup.PdfCreator
{

    /// <summary>
    /// Constructed by the host before ConfigureServices; it keeps the environment for the
    /// development check in ConfigureServices.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration, IWebHostEnvironment env)
        {
            Configuration = configuration;
            this.env = env;
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            // Either key being non-blank enables telemetry; when both are absent or blank, no
            // Application Insights services are registered.
            bool useApplicationInsights = !string.IsNullOrWhiteSpace(Configuration["ApplicationInsights:ConnectionString"]) ||
                                          !string.IsNullOrWhiteSpace(Configuration["APPLICATIONINSIGHTS_CONNECTION_STRING"]);

            if (useApplicationInsights)
            {
                services.AddApplicationInsightsTelemetry();
            }

            services.AddSwaggerGen(c => { c.SwaggerDoc("v1.0", new OpenApiInfo { Title = "Main API v1.0", Version = "v1.0" }); });

            // Counts as development only when the host environment is Development and ENVIRONMENT
            // is not exactly "PROD". An unset variable counts as not PROD, while "prod" in lower
            // case does not match "PROD".
            bool isDevelopmentEnvironment = env.IsDevelopment() && (Environment.GetEnvironmentVariable("ENVIRONMENT") != "PROD");

            services.AddControllers(mvcOptions =>
            {
                // Outside development, redirects issued by RequireHttps filters are permanent
                // (301) rather than temporary (302).
                mvcOptions.RequireHttpsPermanent = !isDevelopmentEnvironment;
            }).AddNewtonsoftJson(options =>
            {
                // Property names become camelCase, while ProcessDictionaryKeys false keeps
                // dictionary keys exactly as stored, so a key "MyKey" is not rewritten to "myKey".
                options.SerializerSettings.ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new CamelCaseNamingStrategy
                    {
                        ProcessDictionaryKeys = false
                    }
                };
            });

            // The container is built from the service collection at this point and kept in
            // myContainer; Configure refuses to run without it.
            ISimpleInjectorContainer simpleInjectorContainer = SimpleInjectorContainerFactory.Create(services);
            myContainer = simpleInjectorContainer.Container;

            services.AddSelratiaAuthAspNetCore();
            // Registers a repository whose methods all throw NotSupportedException, so any code
            // path here that asks for the current user's groups fails.
            services.AddScoped<ISelratiaUserGroupRepository, PdfCreationSelratiaUserGroupRepository>();
            services.AddTransient<SelratiaJwtService>();
            services.AddSingleton<SelratiaJwtServiceKeeper>();
            // Registered as singletons, so one instance of each is shared by all requests for the
            // life of the host.
            services.AddSingleton<ILocalServiceSettingsReadService, DummyServiceSettingsReadService>();
            services.AddSingleton<IJwtOptionsProvider, SelratiaJwtOptionsProvider>();
            services.AddSingleton<ILicenseManager, LicenseManagerWeb>();
            // The configuration manager that AuthController receives, and therefore the source of
            // its "Secret" setting.
            services.AddSingleton<Selratia.Domain.Interfaces.Services.IConfigurationManager, AppSettingsJsonConfigManager>();

            services.AddSingleton<IColibriLoggerSingleton, AspNetColibriLogger>();

            // Marks this host as the PDF-creator application type for components that branch on
            // IAppType.
            services.AddSingleton<IAppType>(AppType.PdfCreator);

            // Kestrel rejects synchronous reads and writes of request and response bodies unless
            // this is enabled, so any synchronous I/O in the pipeline depends on it.
            services.Configure<KestrelServerOptions>(options => { options.AllowSynchronousIO = true; });

            // Allows every origin, method and header; the policy takes effect only through
            // UseCors("CorsPolicy") in Configure.
            services.AddCors(o => o.AddPolicy("CorsPolicy", builder => { builder.AllowAnyMethod().AllowAnyHeader().AllowAnyOrigin(); }));
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app,
            IWebHostEnvironment webHostEnvironment,
            IHostApplicationLifetime lifetime)
        {
            // Guards the order of calls: Configure depends on the container set in
            // ConfigureServices.
            if (myContainer == null)
            {
                throw new Exception("SI container was not set!");
            }

            app.UseSimpleInjector(myContainer);
            // Runs once the server has started and its bound addresses are known; before that, the
            // address list may be empty.
            lifetime.ApplicationStarted.Register(() =>
            {
                IServerAddressesFeature addressFeature = app.ServerFeatures.Get<IServerAddressesFeature>();

                if (addressFeature == null)
                {
                    return;
                }

                foreach (string address in addressFeature.Addresses)
                {
                    int port = int.Parse(address.Split(':').Last().TrimEnd('/'));
                    Console.WriteLine("Port:" + port);
                }
            });

            if (webHostEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Added after the developer page, so in the pipeline it sits closer to the endpoints
            // and sees exceptions first.
            SetupExceptionHandling(app);

            app.UseCors("CorsPolicy");
            app.UseSwagger();
            app.UseSwaggerUI(c => { c.SwaggerEndpoint("/swagger/v1.0/swagger.json", "My API V1"); });

            app.UseRouting();
            // Placed between UseRouting and UseEndpoints, so it runs after route matching and
            // before the matched endpoint executes.
            app.UsePdfCreatorMiddleWare();

            app.UseEndpoints(endpoints =>
            {
                // Conventional route for controllers without attribute routes; the controllers in
                // this host declare their own routes.
                endpoints.MapControllerRoute("DefaultApi", "api/{controller}/{id?}");
            });
        }


        private static void SetupExceptionHandling(IApplicationBuilder app)
        {
            app.UseExceptionHandler(new ExceptionHandlerOptions
            {
                ExceptionHandler = async context =>
                {
                    // Every unhandled exception gets the same 500 JSON body with a fixed message,
                    // so no exception details reach the client.
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                    context.Response.ContentType = "application/json";
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(new
                    {
                        error = "An error occurred whilst processing your request"
                    }));
                },
                SuppressDiagnosticsCallback = context => false
            });
        }

        private readonly IWebHostEnvironment env;
        /// <summary>
        /// Set only by ConfigureServices; it stays null if that method has not run.
        /// </summary>
        private Container myContainer;

        /// <summary>
        /// Satisfies the interface for the dependency registration only; each method throws
        /// NotSupportedException without touching the cancellation token.
        /// </summary>
        public class PdfCreationSelratiaUserGroupRepository : ISelratiaUserGroupRepository
        {
            public Task<IList<ColibriUserGroupAndName>> GetCurrentSelratiaGroupsAsync(CancellationToken ct = default)
            {
                throw new NotSupportedException();
            }

            public Task<IList<ColibriUserGroupAndName>> GetCurrentInkMatchUserGroupsAsync(CancellationToken ct = default)
            {
                throw new NotSupportedException();
            }

            public Task<IList<ColibriUserGroupAndName>> GetCurrentEvaluationUserGroupsAsync(CancellationToken ct = default)
            {
                throw new NotSupportedException();
            }
        }
    }
}
