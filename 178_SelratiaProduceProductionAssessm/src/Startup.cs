/*
 * Configures services and the request pipeline for a web app that serves an Angular single-page
 * application alongside API controllers. Telemetry export to Azure Monitor is switched on only
 * when a connection string is configured. Once the server starts, each bound port is written to
 * standard output.
 */
using Azure.Monitor.OpenTelemetry.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.SpaServices.AngularCli;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;

namespace Selratia.Produce.ProductionAssessment.Frontend;

public class Startup
{
    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    private bool HasAzureMonitorConnectionString()
    {
        // A non-whitespace value in either key enables export; with both unset, OpenTelemetry is
        // not registered.
        return !string.IsNullOrWhiteSpace(Configuration["AzureMonitor:ConnectionString"])
            || !string.IsNullOrWhiteSpace(Configuration["APPLICATIONINSIGHTS_CONNECTION_STRING"]);
    }

    public void ConfigureServices(IServiceCollection services)
    {
        if (HasAzureMonitorConnectionString())
        {
            services.AddOpenTelemetry().UseAzureMonitor();
        }

        services.AddFrontendServices()
            .AddControllersWithViews();

        services.AddControllers();

        // This static build output is served outside development; in development the Angular CLI
        // dev server is used instead.
        services.AddSpaStaticFiles(configuration => { configuration.RootPath = "angular/Selratia.Produce.ProductionAssessment.Frontend/dist/browser"; });

        services.AddCors(o =>
        {
            // Any origin, method and header is allowed for every endpoint that uses this policy.
            o.AddPolicy("CorsPolicy", builder => { builder.AllowAnyMethod().AllowAnyHeader().AllowAnyOrigin(); });
        });
    }

    // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
    public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IHostApplicationLifetime lifetime)
    {
        // Registered on ApplicationStarted so it runs after the server has bound its addresses.
        lifetime.ApplicationStarted.Register(() =>
        {
            var addressFeature = app.ServerFeatures.Get<IServerAddressesFeature>();
            if (addressFeature is not null)
            {
                foreach (var a in addressFeature.Addresses)
                {
                    var port = int.Parse(a.Split(':')[^1].TrimEnd('/'));
                    Console.WriteLine("Port:" + port);
                }

                // Flushed so the port lines are written out at once rather than held in a buffer.
                Console.Out.Flush();
            }
        });

        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        else
        {
            app.UseExceptionHandler("/Error");
        }

        app.UseStaticFiles();
        if (!env.IsDevelopment())
        {
            app.UseSpaStaticFiles();
        }

        app.UseRouting();
        // UseCors sits between UseRouting and UseEndpoints so the policy applies to routed
        // endpoints.
        app.UseCors("CorsPolicy");

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapControllers();

            // see: https://docs.microsoft.com/en-us/aspnet/core/fundamentals/routing?view=aspnetcore-6.0#catch-all-parameters
            endpoints.MapControllerRoute(
                "default",
                "{controller}/{action=Index}/{id?}");
        });

        // Registered last, so requests that no endpoint handled fall through to the single-page
        // application.
        app.UseSpa(spa =>
        {
            // To learn more about options for serving an Angular SPA from ASP.NET Core,
            // see https://go.microsoft.com/fwlink/?linkid=864501

            spa.Options.SourcePath = "angular/Selratia.Produce.ProductionAssessment.Frontend";

            if (env.IsDevelopment())
            {
                spa.UseAngularCliServer("start");
            }
        });
    }
}
