/*
 * Runs the Web API as a background task of the Windows service: configures logging, reads the
 * port, hands it and B01WindowsServiceBindings to the Web API Program's statics, builds and starts
 * that host, and waits until a stop is requested, then stops it under its own one-minute deadline
 * and disposes it.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.DORRORO.WebApi;
using Microsoft.Extensions.Hosting;

namespace Selratia.Startup.DORRORO.WindowsService;

public class Worker : BackgroundService
{
    internal static IObjectFactory ObjectFactory { private get; set; }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        Log4NetConfigurator.Configure();
        // The work runs on the thread pool, so ExecuteAsync returns at once and host start-up is
        // not held up by the synchronous configuration reading.
        return Task.Run(async () =>
        {
            IColibriLogger logger = null;
            IHost? webHost = null;
            // Create and build Web-API website host:
            // DORRORO startup does read the settings in Program.Main, so we cannot do initializations here.
            // For a better understanding:
            // The Colibri generic login does read the saved showing name from user-settings.xml
            // within the webAPI Program.main. Because the 'DORRORO ProcessDbConfiguration' does
            // need this showing name, we do need to prescribe settings before...
            IEvmeriaControlConfig evmeriaControlConfig = ObjectFactory.Create<IEvmeriaControlConfig>();
            logger = ObjectFactory.CreateLogger(GetType());
            evmeriaControlConfig.GetFromConfig(out int? port, out string? ipAddress,
                                             out string? packerDpcPort,
                                             out string? str7800DPort, out string? dpcEmulatorIpAddress,
                                             out string? _,
                                             out int? serverRequestTimeoutInMilliseconds,
                                             out double? colorThresholdLevel10, out double? colorThresholdLevel9,
                                             out double? colorThresholdLevel8);

            logger.InfoFormat("DORRORO windows service - Port from configuration/setting: {0}", port);
            // Falls back to port 5123 when the configuration gives no port; both statics are
            // assigned before the Web API host builder is created.
            Selratia.Startup.DORRORO.WebApi.Program.RequestedPort = port ?? 5123;
            Selratia.Startup.DORRORO.WebApi.Program.StartupBindings = new B01WindowsServiceBindings();
            IHostBuilder webHostBuilder = Selratia.Startup.DORRORO.WebApi.Program.CreateHostBuilder(new string[] {});
            webHost = webHostBuilder.Build();
            try
            {
                await webHost!.StartAsync(stoppingToken);
                while (!stoppingToken.IsCancellationRequested)
                {
                    try
                    {
                        // Task.Delay throws OperationCanceledException once the token is
                        // cancelled, which ends the wait loop.
                        await Task.Delay(1000, stoppingToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }

                logger!.Info("DORRORO windows service - stop requested");
                // Stack shutdown
                try
                {
                    using CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                    // stoppingToken is already cancelled here, so a fresh one-minute token gives
                    // the web host time to stop; a failure is logged, not rethrown.
                    await webHost.StopAsync(cts.Token).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    logger!.Error("Stop of DORRORO WebAPI failed.", ex);
                }
            }
            finally
            {
                // Also runs when StartAsync throws, so a built host is disposed either way.
                webHost?.Dispose();
            }
        });
    }
}
