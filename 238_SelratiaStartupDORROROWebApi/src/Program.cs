/*
 * Entry point: it configures log4net, picks the startup binding module, writes the command-line
 * arguments to the console, then builds and runs the web host. The host logs through log4net at
 * Debug level and above and uses Startup for its services and pipeline.
 */
using System;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Startup.DORRORO.WebApi;

public class Program
{
    /// <summary>
    /// -1 means no port was requested, so the host keeps its default URLs.
    /// </summary>
    public static int RequestedPort = -1;
    public static bool RunningOnRandomPort = false;
    public static bool DisableAuthentication = false;

    public static ColibriDiBindings StartupBindings { get; set; }

    public static void Main(string[] args)
    {
        Log4NetConfigurator.Configure();
        // Set before the host is built so that Startup.ConfigureServices finds this module.
        Startup.StartupBindings = new B01WebApiStartupBindings();

        ProcessArguments(args);

        CreateHostBuilder(args).Build().Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .ConfigureLogging((hostingContext, logging) =>
            {
                logging.SetMinimumLevel(LogLevel.Debug);
                // ExternalConfigurationSetup tells the provider that log4net is already
                // configured, so it does not load a configuration file of its own.
                logging.AddLog4Net(new Microsoft.Extensions.Logging.Log4NetProviderOptions { ExternalConfigurationSetup = true });
            })
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseSetting(WebHostDefaults.DetailedErrorsKey, "true").UseStartup<Startup>();
                if (RequestedPort != -1)
                {
                    webBuilder.UseUrls($"http://127.0.0.1:{RequestedPort}");
                }

                if (StartupBindings != null)
                    Startup.StartupBindings = StartupBindings;
            });

    private static void ProcessArguments(string[] args)
    {
        // A null argument array is treated as empty.
        foreach (var arg in args ?? Array.Empty<string>())
        {
            Console.WriteLine(arg);
        }
    }
}
