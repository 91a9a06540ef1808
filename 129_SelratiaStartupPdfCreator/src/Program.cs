/*
 * Entry point of the PDF creator web host. Main configures log4net first, then handles the
 * arguments, and then builds and runs a generic host whose web part uses the Startup class.
 * Logging goes through the log4net provider at a Debug minimum with ExternalConfigurationSetup.
 * With that setting the provider uses the configuration Log4NetConfigurator already loaded and
 * does not read its own.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

#pragma warning disable CS1591

namespace Selratia.Startup.PdfCreator
{
    public class Program
    {
        public static bool RunningOnRandomPort = false;
        public static bool DisableAuthentication = false;

        public static void Main(string[] args)
        {
            // This must run before the host is built, because the log4net logging provider added
            // below expects log4net to be configured already.
            Log4NetConfigurator.Configure();

            ProcessArguments(args);

            IHost host = CreateHostBuilder(args).Build();

            host.Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            return Host
                .CreateDefaultBuilder(args)
                .ConfigureLogging((hostingContext, logging) =>
                {
                    logging.SetMinimumLevel(LogLevel.Debug);

                    var opts = new Microsoft.Extensions.Logging.Log4NetProviderOptions
                    {
                        ExternalConfigurationSetup = true
                    };
                    logging.AddLog4Net(opts);
                })
                .ConfigureWebHostDefaults(webBuilder =>
                    webBuilder
                        .UseSetting(WebHostDefaults.DetailedErrorsKey, "true")
                        .UseStartup<Startup>())
                .ConfigureAppConfiguration((context, config) =>
                {
                    // Only in Development, the "secret" value seen in context.Configuration is
                    // copied into an in-memory source. That source is appended after the existing
                    // ones, so it takes precedence over earlier app configuration sources with the
                    // same key.
                    if (context.HostingEnvironment.IsDevelopment())
                    {
                        var configurationSection = context.Configuration.GetSection("secret");

                        // Value is null when the key is absent or has only child keys; in that
                        // case no source is added.
                        if (configurationSection != null && configurationSection.Value != null)
                        {
                            config.Sources.Add(new MemoryConfigurationSource
                            {
                                InitialData =
                                [
                                    new KeyValuePair<string,string>("secret", configurationSection.Value)
                                ]

                            });
                        }
                    }
                });
        }

        private static void ProcessArguments(string[] args)
        {

        }
    }
}
