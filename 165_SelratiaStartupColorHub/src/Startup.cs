/*
 * Sets up the ASP.NET Core host for a color hub web API. ConfigureServices registers controllers
 * with a logging filter, API versioning, authentication, SimpleInjector bindings, an optional EF
 * Core context for migrations, SignalR publish-progress services, Swagger, exception handling and
 * a CORS policy. Configure then sets static illuminant observer choices, prints the listening
 * ports once the host starts, and builds the middleware pipeline. The runtime calls
 * ConfigureServices before Configure, so every service Configure resolves must already be
 * registered there.
 */
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.ColorHub;
using Selratia.ColorHub.Controllers;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.AspNetCore.ApiAccess;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Framework.SimpleInjector.AspNetCoreExtensions.BindingExtensions;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Permissions;
using Selratia.SettingsServer.Client;
using Selratia.Startup.ColorHub.Bindings;
using Selratia.Startup.ColorHub.Hubs;
using Selratia.Startup.ColorHub.Infrastructure.Handlers;
using Selratia.Startup.ColorHub.Swagger;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SimpleInjector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Json.Nodes;

namespace Selratia.Startup.ColorHub
{
    public class Startup
    {
        /// <summary>
        /// Kept so ConfigureConnectionStringProvider, which runs during ConfigureServices and gets
        /// no environment argument, can check for Development.
        /// </summary>
        private readonly IWebHostEnvironment env;

        public Startup(IConfiguration configuration, IWebHostEnvironment env)
        {
            this.env = env;
            this.Configuration = configuration;
        }

        private IConfiguration Configuration { get; }


        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddLogging()
                    .AddControllers(options =>
                    {
                        // Add filters to update the context etc
                        options.Filters.Add<ControllerLoggingFilter>();
                    });

            // A request that names no API version is served as version 1.0, and ReportApiVersions
            // adds the supported versions to response headers.
            services.AddApiVersioning(options =>
            {
                options.ReportApiVersions = true;
                options.AssumeDefaultVersionWhenUnspecified = true;
                options.DefaultApiVersion = new Asp.Versioning.ApiVersion(1, 0);
            }).AddMvc();

            services.Configure<Microsoft.AspNetCore.Server.Kestrel.Core.KestrelServerOptions>(options =>
            {
                // Without this, Kestrel throws when code reads or writes the request or response
                // body synchronously.
                options.AllowSynchronousIO = true;
            });

            // Despite its name, this only registers a fixed development principal in some
            // environments; it adds no connection string provider.
            this.ConfigureConnectionStringProvider(services);

            services
                    .AddApplicationInsightsTelemetry()
                    .AddSettingsServiceClient()
                    .AddSelratiaAuthAspNetCore()
                    .AddSelratiaAuthentication();

            // Later registrations may replace earlier ones instead of throwing, and concrete types
            // resolve without being registered. Verification is off, so a broken binding only
            // fails when it is first resolved. The returned ObjectFactory is discarded.
            _ = services.UseSelratiaBindingsWithSimpleInjector(c =>
            {
                c.Options.AllowOverridingRegistrations = true;
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
            }, s =>
            {
                s.SessionLifeStyle = Lifestyle.Singleton;
            })
            .Add<PosBindings>()
            .ObjectFactory;

            services.AddScoped<IConnectionStringProvider, SettingsServiceConnectionStringProvider>();
            services
                    .AddPos()
                    .AddPosControllers();
            services.AddSingleton<ILicenseManager, LicenseManagerWeb>();

            // The match is exact and case-sensitive: only "true" registers the context, while
            // "True" or an unset variable leaves PosDbContext unregistered. Migration history then
            // goes to pos.__MyMigrationsHistory on the PosDatabase connection string.
            string? emMigrationsContext = Environment.GetEnvironmentVariable("EF_MIGRATIONS_CONTEXT");
            if (emMigrationsContext == "true")
            {
                services.AddDbContext<PosDbContext>(options => options
                    .UseSqlServer(this.Configuration.GetConnectionString("PosDatabase"), x => x.MigrationsHistoryTable("__MyMigrationsHistory", "pos")),
                ServiceLifetime.Scoped, ServiceLifetime.Scoped);
            }
            // net10.0 no longer logs an exception that an IExceptionHandler handled; the handler
            // below does not log, so the middleware keeps logging it as on the earlier frameworks.
            services.Configure<Microsoft.AspNetCore.Builder.ExceptionHandlerOptions>(o => o.SuppressDiagnosticsCallback = _ => false);
            services.AddSignalR();
            // The tracker is a singleton, so its progress state is shared across requests and hub
            // connections, while each request gets its own scoped reporter.
            services.AddSingleton<IPublishProgressTracker, PublishProgressTracker>();
            services.AddScoped<IPublishProgressReporter, SignalRPublishProgressReporter>();

            // Only the front end the desktop passes as --ColorHubFrontendUrl may send credentials.
            var frontendUrl = Configuration["ColorHubFrontendUrl"]?.TrimEnd('/');
            services
                    .AddSwaggerGen(SwaggerConfiguration.GenOptions)
                    .AddHttpClient()
                    .AddExceptionHandler<GlobalExceptionHandler>()
                    .AddProblemDetails()
                    .AddCors(o =>
                    {
                        o.AddPolicy("CorsPolicy",
                            builder => builder.AllowAnyMethod()
                                .AllowAnyHeader()
                                .SetIsOriginAllowed(origin => string.Equals(origin, frontendUrl, StringComparison.OrdinalIgnoreCase))
                                .AllowCredentials());
                    });
        }

        private void ConfigureConnectionStringProvider(IServiceCollection services)
        {
            string? environmentValue = Environment.GetEnvironmentVariable("ENVIRONMENT");
            // The two checks are independent. If the host is in Development and ENVIRONMENT is
            // also "E2ETEST", the principal is registered twice.
            if (this.env.IsDevelopment())
            {
                // The principal has id "1" and one role claim, the ConnectAllowed permission id,
                // so requests in these environments act as a connected user.
                services.AddSelratiaAuthenticationDevPrincipal("1", new ClaimsPrincipal(new ClaimsIdentity(new List<Claim>
                {
                    new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id)
                })));
            }
            if (environmentValue == "E2ETEST")
            {
                services.AddSelratiaAuthenticationDevPrincipal("1", new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id) })));
            }
        }


        // Configure the HTTP request pipeline using middlewares
        public void Configure(IApplicationBuilder app,
                              IWebHostEnvironment environment,
                              IHostApplicationLifetime lifetime,
                              ILoggerFactory loggerFactory,
            IlluminantObserverService illuminantObserverService)
        {
            // These are static members, so the choices apply to every user of IlluminantObserver
            // in the process.
            IlluminantObserver.Default = IlluminantObserverEnum.D65Ten;
            IlluminantObserver.Rgb = IlluminantObserverEnum.D65Two;
            IlluminantObserver.Index1 = IlluminantObserverEnum.ATen;
            IlluminantObserver.Index2 = IlluminantObserverEnum.F11Ten;

            lifetime.ApplicationStarted.Register(() =>
            {
                var serverAddressesFeature = app.ServerFeatures.Get<IServerAddressesFeature>();
                if (serverAddressesFeature != null)
                {
                    foreach (string address in serverAddressesFeature.Addresses)
                    {
                        int port = int.Parse(address.Split(':').Last().TrimEnd('/'));
                        Console.WriteLine("Port:" + port);
                    }
                }
            });

            if (environment.IsDevelopment())
            {
                // The detailed exception page is added only in Development; UseExceptionHandler
                // below still runs in every environment.
                app.UseDeveloperExceptionPage();
            }
            // Hands unhandled exceptions to the registered GlobalExceptionHandler, and
            // AddProblemDetails supplies the response format.
            app.UseExceptionHandler();
            app.UseCors("CorsPolicy");
            app.UseSwagger();
            app.UseSwaggerUI(SwaggerConfiguration.UiOptions);
            
            //IMPORTANT! UseRouting Must be This configured before because its first job of UseRouting is to register its execution so as soon as Authentication gets called then UseRoute must have been called prior to this
            app.UseRouting();

            // Called after UseRouting and before the standard authentication and authorization
            // middleware.
            app.UseSelratiaAuthAspNetCoreInRightOrder();

            app.UseAuthentication();
            app.UseAuthorization();

            //If remote acces blocker is active, dont let others ip address communicate with the api
            if (Program.ProgramArguments != null && !Program.ProgramArguments.DisableRemoteAccessBlocker) 
            {
                // The blocker is added only when ProgramArguments exists and does not disable it;
                // if ProgramArguments is null, remote callers are not blocked.
                app.UseRemoteAccessBlocker();
            }

            //this is the method that does maps all the routes to executable classes
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                // SignalR clients connect at this path to receive the publish progress that
                // SignalRPublishProgressReporter sends.
                endpoints.MapHub<DealerPackagePublishHub>("/hubs/dealer-package-publish");
            });
        }
    }
}
