/*
 * Starts the web host with Startup and, when a port is given on the command line, binds only to
 * that port on loopback over HTTP.
 */
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Selratia.Produce.ProductionAssessment.Frontend;

public class Program
{
    public static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseStartup<Startup>();
                var config = new ConfigurationBuilder().AddCommandLine(args).Build();
                // Reads a port argument from the command line; when it is absent the value is 0
                // and the default URLs stay in effect.
                var port = config.GetValue<int>("port");
                if (port > 0) 
                {
                    webBuilder.UseUrls($"http://127.0.0.1:{port}");
                }
            });
}
