using Selratia.SettingsServer.Abstractions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace Selratia.Startup.SettingsServer.Local
{
    /// <summary>
    /// The settings server the desktop starts on its own machine. Besides the host's usual
    /// arguments (--urls, --ApiKeys:0:Owner=.. --ApiKeys:0:Key=.., settings as --PLATFORM:SETTING=value)
    /// it reads ProgramArgumentsLocal: --port N, --automatic-port-selection, --disable-authentication,
    /// --disable-remote-access-blocker.
    /// </summary>
    public class Program
    {
        internal static ProgramArgumentsLocal ProgramArguments { get; set; } = null!;

        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            ProgramArguments = new ProgramArgumentsLocal(args);

            return Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                    // A requested port, or port 0 for automatic selection, binds to loopback only;
                    // otherwise the host's default URLs (or --urls) apply.
                    if (ProgramArguments.RequestedPort != null || ProgramArguments.AutomaticPortSelection)
                    {
                        webBuilder.UseUrls($"http://127.0.0.1:{ProgramArguments.RequestedPort ?? 0}");
                    }
                });
        }
    }
}
