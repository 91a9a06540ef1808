/*
 * Sets up the web host: Main parses the command line into ProgramArguments and passes them into
 * CreateHostBuilder. From there, an optional settings-server address goes into configuration, a
 * numeric log level sets the minimum logging level, and an optional port binds Kestrel to
 * loopback. Startup then does service registration and builds the request pipeline. The static
 * ProgramArguments property keeps a parsed copy that Startup.Configure reads later.
 */
using Selratia.BrandAndDesign.Abstractions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Selratia.BrandAndDesign.Backend
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args, new ProgramArguments(args)).Build().Run();
        }

        internal static ProgramArguments? ProgramArguments { get; set; }

        public static IHostBuilder CreateHostBuilder(string[] args, ProgramArguments programArguments)
        {
            // This property is rebuilt from the raw args, not taken from the parameter, and
            // Startup reads it to decide on the remote access blocker.
            ProgramArguments = new ProgramArguments(args);

            return Host.CreateDefaultBuilder(args).ConfigureAppConfiguration(b =>
            {
                var settingServerAddress = programArguments.SettingsServerUrl;
                // With no settings-server URL, no in-memory source is added, so
                // "SettingsServer_ApplicationUri" comes only from the default configuration
                // sources.
                if (string.IsNullOrEmpty(settingServerAddress))
                {
                    return;
                }

                var memoryConfigurationSource = new MemoryConfigurationSource
                {
                    InitialData = new List<KeyValuePair<string, string?>>
                    {
                        new("SettingsServer_ApplicationUri", settingServerAddress)
                    }
                };

                b.Add(memoryConfigurationSource);
            }).ConfigureLogging((_, logging) =>
            {
                logging.SetMinimumLevel(GetLogLevel(programArguments.LogLevelInt));
            }).ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseSetting("detailedErrors", "true").UseStartup<Startup>();

                if (programArguments.RequestedPort != -1)
                {
                    webBuilder.UseUrls($"http://127.0.0.1:{programArguments.RequestedPort}");
                }
            });
        }

        private static LogLevel GetLogLevel(int logLevelInt)  //https://learn.microsoft.com/en-us/dotnet/api/microsoft.extensions.logging.loglevel?view=dotnet-plat-ext-8.0#fields
        {
            // Integers 0 to 6 map from most to least restrictive, so 4 gives Information; any
            // value outside that range falls back to None and turns logging off.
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
