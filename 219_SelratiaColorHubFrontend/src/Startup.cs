using System.Linq;
using Selratia.ColorHub.Frontend.Controllers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.SpaServices.AngularCli;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Selratia.ColorHub.Frontend
{
    /// <summary>
    ///     Pos frontend startup.
    /// </summary>
    public class Startup
    {
        /// <summary>
        ///     Creates a new startup.
        /// </summary>
        /// <param name="configuration"></param>
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        /// <summary>
        ///     Configure services.
        /// </summary>
        /// <param name="services"></param>
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddPosFrontend();
            services.AddControllersWithViews();
            services.AddControllers();
            // In production, the build artifacts will be served from the ColorHubUi/dist/browser directory.
            services.AddSpaStaticFiles(configuration => { configuration.RootPath = "ColorHubUi/dist/browser"; });

            services.AddCors(o => o.AddPolicy("CorsPolicy", builder =>
            {
                builder
                    .AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowAnyOrigin();
            }));
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        /// <summary>
        ///     Configure app.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="env"></param>
        /// <param name="lifetime"></param>
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IHostApplicationLifetime lifetime)
        {
            lifetime.ApplicationStarted.Register(() =>
            {
                // Writes each bound port to standard output on its own "Port:" line after startup,
                // so a launching process can read the actual port. This matters when port 0 is
                // requested.
                var addresses = app.ServerFeatures.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>();
                if (addresses != null)
                {
                    foreach (var address in addresses.Addresses)
                    {
                        var portString = address.Split(':').Last().TrimEnd('/');
                        var portInt = int.Parse(portString);
                        System.Console.Out.WriteLine("Port:" + portInt);
                    }
                    System.Console.Out.Flush();
                }
            });

            if (env.IsDevelopment()) { app.UseDeveloperExceptionPage(); }
            else
            {
                app.UseExceptionHandler("/Error");
                app.UseHsts();
            }

            app.UseStaticFiles();

            // Built SPA files are served only outside development. In development, the Angular CLI
            // server serves them instead.
            if (!env.IsDevelopment()) { app.UseSpaStaticFiles(); }

            app.UseRouting();
            // UseCors must come between UseRouting and UseEndpoints for the policy to apply to
            // endpoints.
            app.UseCors("CorsPolicy");

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapControllerRoute("default", "{controller}/{action=Index}/{id?}");
            });

            // Registered last, so requests that no earlier middleware or endpoint handles fall
            // through to the SPA.
            app.UseSpa(spa =>
            {
                spa.Options.SourcePath = "ColorHubUi";

                // "start" is the npm script run in the ColorHubUi source path.
                if (env.IsDevelopment()) { spa.UseAngularCliServer("start"); }
            });
        }
    }
}
