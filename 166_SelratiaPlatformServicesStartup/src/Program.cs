namespace Selratia.PlatformServices.Startup
{
    /// <summary>
    /// Starts the service.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Main entry point.
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        /// <summary>
        /// Creates the web host builder.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        /// <returns></returns>
        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(args)
            .ConfigureLogging((hostingContext, logging) =>
            {
                // Log levels come from the "Logging" section of configuration; console output is
                // added on top of the default providers.
                logging.AddConfiguration(hostingContext.Configuration.GetSection("Logging"));
                logging.AddConsole();
            })
            .ConfigureWebHostDefaults(
                webBuilder =>
                {
                    // All service registration and the request pipeline are defined by
                    // PlatformServicesStartup.
                    webBuilder.UseStartup<PlatformServicesStartup>();
                });
    }
}
