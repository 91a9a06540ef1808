/*
 * Parses the command-line arguments once into a static property, then builds a generic host. The
 * configuration can gain an in-memory settings-server URL, and the web host uses Startup and, when
 * a port was requested, listens only on loopback at that port.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions;
using Selratia.BrandAndDesign.Frontend;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Selratia.BrandAndDesign.Frontend;


public class Program
{
    internal static ProgramArguments ProgramArguments { get; private set; }

    public static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args)
    {
        // Assigned before the host is returned, so the configuration callbacks below, which run
        // later during Build, see the parsed arguments.
        ProgramArguments = new ProgramArguments(args);

        return Host.CreateDefaultBuilder(args)
            .ConfigureAppConfiguration(b =>
            {
                var settingsServerUrl = ProgramArguments.SettingsServerUrl;
                // With no URL, no source is added and SettingsServer_ApplicationUri comes only
                // from the default configuration sources.
                if (string.IsNullOrEmpty(settingsServerUrl))
                {
                    return;
                }

                var inMemoryConfig = new MemoryConfigurationSource
                {
                    InitialData = new[]
                    {
                        new KeyValuePair<string?, string?>(
                            "SettingsServer_ApplicationUri",
                            settingsServerUrl)
                    }
                };

                // Added after the default sources, so this value overrides a
                // SettingsServer_ApplicationUri set there.
                b.Add(inMemoryConfig);
            }).ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseSetting("detailedErrors", "true");
                webBuilder.UseStartup<Startup>();
                // A value of -1 skips UseUrls, leaving the host's default addresses in effect.
                if (ProgramArguments.RequestedPort != -1)
                {
                    webBuilder.UseUrls($"http://127.0.0.1:{ProgramArguments.RequestedPort}");
                }
            });
    }
}
