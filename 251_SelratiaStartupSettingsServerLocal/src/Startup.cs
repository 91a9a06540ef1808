/*
 * Sets up the local settings server. ConfigureServices registers the settings services, a custom
 * settings repository that needs no database, SignalR and authorization. Configure builds the
 * request pipeline and maps the custom settings REST routes under /api and a SignalR hub. Both
 * methods read the static Program.ProgramArguments, so CreateHostBuilder must run before either of
 * them. When authentication is disabled, neither the /api group nor the hub carries an
 * authorization requirement.
 */
using Selratia.Auth.AspNetCore.ApiKeys;
using Selratia.Framework.AspNetCore.ApiAccess;
using Selratia.SettingsServer.Abstractions;
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Facades;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Configuration;
using Selratia.SettingsServer.Infrastructure.DiBindings;
using Selratia.SettingsServer.Infrastructure.Hub;
using Selratia.SettingsServer.Infrastructure.Local.Repositories;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Selratia.Startup.SettingsServer.Local
{
    public class Startup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddSettingsServer();
            // The local server keeps custom settings in its configuration, overridden in memory;
            // it needs no database.
            services.AddSingleton<NetCoreConfigurationReader>();
            services.AddSingleton<ICustomSettingsRepository, LocalCustomSettingsRepository>();
            services.AddSignalR();
            services.AddAuthorization();
            // API-key authentication is registered only while authentication stays on. Configure
            // checks the same flag before UseAuthentication and before each RequireAuthorization,
            // so the two methods must agree.
            if (!Program.ProgramArguments.DisableAuthentication)
            {
                services.AddApiKeyAuthentication();
            }
        }

        public void Configure(IApplicationBuilder app, IHostApplicationLifetime lifetime)
        {
            // Prints each bound port on a "Port:" line, for a starting process to read.
            lifetime.ApplicationStarted.Register(() =>
            {
                var addresses = app.ServerFeatures.Get<IServerAddressesFeature>();
                if (addresses != null)
                {
                    foreach (var address in addresses.Addresses)
                    {
                        Console.WriteLine("Port:" + int.Parse(address.Split(':').Last().TrimEnd('/')));
                    }
                    // Flushing makes the lines reach a process reading this output at once instead
                    // of waiting in a buffer.
                    Console.Out.Flush();
                }
            });

            if (!Program.ProgramArguments.DisableRemoteAccessBlocker)
            {
                // Added first, so it handles each request before routing, authentication and the
                // endpoints.
                app.UseRemoteAccessBlocker();
            }

            app.UseRouting();
            if (!Program.ProgramArguments.DisableAuthentication)
            {
                app.UseAuthentication();
            }
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Mapped outside the /api group, so it never needs a key and works as a plain
                // liveness check. /api/Ping/Authorized below also checks the key.
                endpoints.MapGet("/api/Ping", () => "Pong");

                var api = endpoints.MapGroup("/api");
                if (!Program.ProgramArguments.DisableAuthentication)
                {
                    api.RequireAuthorization();
                }

                api.MapGet("/Ping/Authorized", () => "Pong");
                // identifier is not in the route template, so it is read from the query string.
                api.MapGet("/CustomSettings", (string identifier, CustomSettingsFacade facade) => facade.GetPlatformIds(identifier));
                api.MapGet("/CustomSettings/{platformId}", (string platformId, CustomSettingsFacade facade) => facade.GetSettings(platformId));
                api.MapGet("/CustomSettings/{platformId}/{id}", (string platformId, string id, CustomSettingsFacade facade) => facade.GetSetting(platformId, id));
                // For PUT and POST, the CustomSetting is bound from the JSON request body.
                api.MapPut("/CustomSettings", (CustomSetting setting, CustomSettingsFacade facade) => facade.UpdateSetting(setting));
                api.MapPost("/CustomSettings", (CustomSetting setting, CustomSettingsFacade facade) => facade.AddSetting(setting));
                api.MapDelete("/CustomSettings/{platformId}/{id}", (string platformId, string id, CustomSettingsFacade facade) => facade.DeleteSetting(platformId, id));

                var hub = endpoints.MapHub<SettingsHub>(SignalRConstants.SignalREndpoint);
                if (!Program.ProgramArguments.DisableAuthentication)
                {
                    hub.RequireAuthorization();
                }
            });
        }
    }
}
