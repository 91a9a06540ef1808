/*
 * Builds the generic host with default configuration and web defaults, using Startup for services
 * and pipeline, then runs it until shutdown.
 */
using Microsoft.AspNetCore;

namespace Selvera.Evaluation.API
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host
                .CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder => webBuilder.UseStartup<Startup>());
    }
}
