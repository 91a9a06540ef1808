/*
 * Wires up the web app. ConfigureServices registers the frontend services, MVC controllers and the
 * location of the built Angular files. Configure prints the bound ports once the app has started,
 * then builds a pipeline of exception handling, static files, routing and controller endpoints.
 * The SPA comes last and, in development, starts an Angular CLI server through its npm "start"
 * script.
 */
using System;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions;
using Selratia.BrandAndDesign.Frontend.Service;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.SpaServices.AngularCli;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Selratia.BrandAndDesign.Frontend;


public class Startup
{
    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddBdFrontend()
            .AddLogging();
        services.AddControllersWithViews();

        services.AddSpaStaticFiles(configuration =>
        {
            configuration.RootPath = "angular/BrandAndDesign/dist/browser";
        });
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IHostApplicationLifetime lifetime)
    {
        lifetime.ApplicationStarted.Register(() =>
        {
            {
                var serverAddressesFeature = app.ServerFeatures.Get<IServerAddressesFeature>();
                if (serverAddressesFeature != null)
                {
                    foreach (var address in serverAddressesFeature.Addresses)
                    {
                        var actualPort =
                            int.Parse(address.Split(':').Last().TrimEnd('/'));
                        Console.Out.WriteLine("Port:" + actualPort);
                    }

                    Console.Out.Flush();
                }
            }
        });
        // Development shows detailed exception pages; elsewhere exceptions re-execute the /Error
        // path.
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        else
        {
            app.UseExceptionHandler("/Error");
        }

        app.UseStaticFiles();
        // The built Angular files are served only outside development; in development the CLI
        // server supplies them.
        if (!env.IsDevelopment())
        {
            app.UseSpaStaticFiles();
        }

        app.UseRouting();
        app.UseEndpoints(endpoints =>
        {
            endpoints.MapControllerRoute(
                "default",
                "{controller}/{action=Index}/{id?}");
        });
        // Registered last, so requests that no static file or controller handled fall through to
        // the Angular app.
        app.UseSpa(spa =>
        {
            spa.Options.SourcePath = "angular/BrandAndDesign";

            if (env.IsDevelopment())
            {
                spa.UseAngularCliServer(npmScript: "start");
            }
        });
    }
}
