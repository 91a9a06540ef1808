/*
 * Builds and runs the web host from command-line arguments. CreateHostBuilder parses the arguments
 * into a static field before the builder callbacks run during Build, and those callbacks read it.
 * If a settings server URL is given, it enters configuration under SettingsServer_ApplicationUri.
 * If a requested port is given, the server listens only on loopback at that port.
 */
using Selratia.ColorHub.Abstractions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration.Memory;
using System.Collections.Generic;


namespace Selratia.ColorHub.Frontend
{
    /// <summary>
    /// The web server program.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Assigned in CreateHostBuilder. The host callbacks read it later, so it must be set
        /// first.
        /// </summary>
        internal static ProgramArguments ProgramArguments;

        /// <summary>
        /// The main entry point.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        public static void Main(string[] args)
        {
            var hostBuilder = CreateHostBuilder(args);
            var host = hostBuilder.Build();
            host.Run();
        }

        /// <summary>
        /// Creates the host builder.
        /// </summary>
        /// <param name="args">The program arguments.</param>
        /// <returns>The host builder.</returns>
        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            ProgramArguments = new ProgramArguments(args);
            return Host.CreateDefaultBuilder(args)
                .ConfigureAppConfiguration(b =>
                {
                    var settingsServerUrl = ProgramArguments.SettingsServerUrl;
                    if (string.IsNullOrEmpty(settingsServerUrl))  return;
                    const string key = "SettingsServer_ApplicationUri";
                    if (string.IsNullOrEmpty(key))  return;

                    var configSource = new MemoryConfigurationSource()
                    {
                        InitialData = new[] { new KeyValuePair<string, string>(key, settingsServerUrl) }
                    };

                    // Added after the default sources, so this value overrides any
                    // SettingsServer_ApplicationUri from files or the environment.
                    b.Add(configSource);
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                    var port = ProgramArguments.RequestedPort;
                    // The value -1 means no port was requested, which leaves the default URL
                    // binding in place.
                    if (port != -1)
                    {
                        webBuilder.UseUrls("http://127.0.0.1:" + port);
                    }
                });
        }
    }
}
