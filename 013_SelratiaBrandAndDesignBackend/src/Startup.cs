/*
 * Registers the backend's services and builds its HTTP pipeline. ConfigureServices sets camelCase
 * JSON, adds the Selratia binding modules, and picks dev or prod bindings from the connection
 * strings present. It also adds auth, licensing, a migrations-only DbContext, Swagger, a
 * permissive CORS policy and the global exception handler. Configure then wires middleware in a
 * fixed order and logs the bound ports once the app has started.
 */
using System;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.Handlers;
using Selratia.BrandAndDesign.Backend.IotContainer;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.Framework.AspNetCore.ApiAccess;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Library.Backend;
using Selratia.SettingsServer.Client;
using Selratia.Specify.Application.Bindings;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.OpenApi;
using Newtonsoft.Json.Serialization;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerUI;

namespace Selratia.BrandAndDesign.Backend
{
    public class Startup
    {
        private readonly IConfiguration _configuration;
        private readonly IWebHostEnvironment _webHostEnvironment;

        public Startup(IConfiguration configuration, IWebHostEnvironment env)
        {
            _configuration = configuration;
            _webHostEnvironment = env;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddControllers()
                .AddNewtonsoftJson(options =>
                {
                    // Property names come out camelCase, so BrandName is written as brandName,
                    // while ProcessDictionaryKeys = false keeps dictionary keys exactly as stored.
                    options.SerializerSettings.ContractResolver = new DefaultContractResolver
                    {
                        NamingStrategy = new CamelCaseNamingStrategy()
                        {
                            ProcessDictionaryKeys = false
                        }
                    };
                });

            
            // The binding modules are chained onto one Selratia service collection, which
            // ConfigureConnectionStringProvider then extends with either dev or prod bindings.
            var selratiaBindingServices = services.UseSelratiaBindings(LifeStyle.Transient, true).
                                                Add<LibraryBackendBindings>().
                                                Add<SpecifyApplicationBindings>().
                                                Add<BrandAndDesignBindings>().
                                                Add<StartupBindings>();

            ConfigureConnectionStringProvider(selratiaBindingServices, services);

            services.AddApplicationInsightsTelemetry()
                .AddLogging();
            services.AddSettingsServiceClient()
                .AddSelratiaAuthAspNetCore()
                .AddSelratiaAuthentication();
            services.AddHttpClient();
            services.AddSingleton<ICacheStateService, FakeSignalRClient>();
            services.AddSingleton<ILicenseManager, LicenseManagerWeb>();

            services.Configure<KestrelServerOptions>(options =>
            {
                // Kestrel rejects synchronous reads and writes on request and response bodies by
                // default; this setting lets code that uses blocking stream I/O run instead of
                // throwing.
                options.AllowSynchronousIO = true;
            });

            var isMigrationsConntextValue = Environment.GetEnvironmentVariable("EF_MIGRATIONS_CONTEXT");
            // The DbContext is registered only when EF_MIGRATIONS_CONTEXT parses as true, for
            // example "true" or "True"; a missing or unparsable value skips it.
            if (bool.TryParse(isMigrationsConntextValue, out bool isMigrationsContext) && isMigrationsContext)
            {
                services.AddDbContext<BrandAndDesignDbContext>(options =>
                {
                    // This reads the "BrandAndDesignConnectionString" key, not the
                    // BrandAndDesignDatabaseKey that ConfigureConnectionStringProvider uses, and
                    // throws when it is blank.
                    var connection = _configuration.GetConnectionString("BrandAndDesignConnectionString");

                    if (string.IsNullOrWhiteSpace(connection))
                    {
                        throw new Exception("EF migration set, but no connection string defined");
                    }

                    // The migrations history table is placed in the "bd" schema, alongside the
                    // other tables named in Constants.
                    options.UseSqlServer(connection, x => x.MigrationsHistoryTable("__MyMigrationsHistory", Constants.BdSchema));
                });
            }

            services.AddSwaggerGen(SwaggerConfiguration.GenOptions);
            
            // The "CorsPolicy" registered here is the one that Configure applies by name, and it
            // accepts any origin, method and header.
            services.AddCors(o => o.AddPolicy("CorsPolicy", builder =>
            {
                builder.AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowAnyOrigin();
            }));

            services.AddExceptionHandler<GlobalExceptionHandler>();
            services.AddProblemDetails();
        }

        private void ConfigureConnectionStringProvider(ISelratiaServiceCollection selratiaBindingServices, IServiceCollection services)
        {
            String? connectionBrandAndDesign = null;
            String? connectionSelratia = null;

            // If reading configuration throws, the exception is only written to the console and
            // both strings stay null, which leads to ProdBindings.
            try
            {
                connectionBrandAndDesign = _configuration.GetConnectionString(Constants.BrandAndDesignDatabaseKey);
                connectionSelratia = _configuration.GetConnectionString(Constants.SelratiaDatabaseKey);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // This is true only when both connection strings are non-empty; then DevEnvBindings
            // receive the two strings, otherwise ProdBindings are added with no arguments.
            var noConnectionStrings = !String.IsNullOrEmpty(connectionBrandAndDesign) && !String.IsNullOrEmpty(connectionSelratia);
            if (noConnectionStrings)
                selratiaBindingServices.Add(new DevEnvBindings(connectionBrandAndDesign, connectionSelratia));
            else
                selratiaBindingServices.Add(new ProdBindings());

            
            if(_webHostEnvironment.IsDevelopment())
            {
                // In development, a dev principal built from an empty ClaimsIdentity is registered
                // under "1".
                services.AddSelratiaAuthenticationDevPrincipal("1", new ClaimsPrincipal(new ClaimsIdentity()));
            }
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment webHostEnvironment, IHostApplicationLifetime lifetime)
        {
            lifetime.ApplicationStarted.Register(delegate ()
            {
                // Retrieve the IServerAddressesFeature interface instance from IFeatureCollection
                var serverAddressesFeature = app.ServerFeatures.Get<IServerAddressesFeature>();
                if (serverAddressesFeature != null)
                {
                    foreach (var serverAddress in serverAddressesFeature.Addresses)
                    {
                        var port = Int32.Parse(serverAddress.Split(':').Last().TrimEnd('/'));

                        Console.WriteLine("Port:" + port);
                    }
                }
            });

            if (webHostEnvironment.IsDevelopment()) app.UseDeveloperExceptionPage();

            app.UseCors("CorsPolicy");

            app.UseSwagger();
            app.UseSwaggerUI(SwaggerConfiguration.UiOptions);

            // UseRouting must come before UseAuthentication and UseAuthorization so that
            // authorization can see the selected endpoint's metadata, and all three must come
            // before UseEndpoints.
            app.UseSelratiaAuthAspNetCoreInRightOrder();

            app.UseRouting();

            app.UseAuthentication();
            app.UseAuthorization();

            // The blocker is applied unless ProgramArguments exists and sets
            // DisableRemoteAccessBlocker, so a null ProgramArguments keeps the blocker on.
            if (Program.ProgramArguments is null || !Program.ProgramArguments.DisableRemoteAccessBlocker)
            {
                app.UseRemoteAccessBlocker();
            }

            app.UseExceptionHandler();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });
        }
    }
}
