/*
 * Process entry point that parses the command-line arguments into the static ProgramArguments and
 * builds the generic host from them. The arguments drive three settings: an optional settings
 * server URL put into configuration, a numeric log level, and an optional port on which the web
 * host listens on loopback only. Startup later reads the same static, so CreateHostBuilder must
 * run before the host is built and started.
 */
using System.Collections.Generic;
using Selratia.ColorHub.Abstractions;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Selratia.Startup.ColorHub
{
    public class Program
    {
        internal static ProgramArguments ProgramArguments { get; set; }

        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            ProgramArguments = new ProgramArguments(args);

            return Host.CreateDefaultBuilder(args)
                .ConfigureAppConfiguration(b =>
                {
                    string? settingsServerConnection = ProgramArguments.SettingsServerUrl;
                    // With no URL given nothing is added and the key comes only from the default
                    // sources; when added, this source sits after them and wins for
                    // SettingsServer_ApplicationUri.
                    if( string.IsNullOrEmpty( settingsServerConnection ) ) return;
                    var settingsServerMemorySource = new MemoryConfigurationSource
                    {
                        InitialData = new[] { new KeyValuePair<string, string>("SettingsServer_ApplicationUri", settingsServerConnection) }
                    };
                    b.Add(settingsServerMemorySource);
                })
                .ConfigureLogging((_, logging) =>
                {
                    logging.SetMinimumLevel(GetLogLevel(ProgramArguments.LogLevelInt));
                    logging.AddApplicationInsights();
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseSetting("detailedErrors", "true")
                    .UseStartup<Startup>(); 
                    if (ProgramArguments.RequestedPort != -1)
                    {
                        string uri = $"http://127.0.0.1:{ProgramArguments.RequestedPort}"; 
                        webBuilder.UseUrls(uri);
                    }

                    // Logging is already configured in ConfigureLogging callback with application insights. 
                });
        }

        /// <summary>
        /// Maps 0 to 6 to increasing verbosity, e.g. 4 gives Information; any other number turns
        /// logging off.
        /// </summary>
        private static LogLevel GetLogLevel(int logLevelInt)
        {
            return logLevelInt switch
            {
                0 => LogLevel.None,
                1 => LogLevel.Critical,
                2 => LogLevel.Error,
                3 => LogLevel.Warning,
                4 => LogLevel.Information,
                5 => LogLevel.Debug,
                6 => LogLevel.Trace,
                _ => LogLevel.None
            };
        }
    }
}
