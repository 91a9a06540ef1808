/*
 * Starts the process as a Windows service host: builds the dependency injection container,
 * registers the user configuration path, hands the container's object factory to Worker, then runs
 * a generic host whose only hosted service is Worker.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.Domain.ColibriPaths;
using Selratia.Framework.DependencyInjection;
using Selratia.Startup.DORRORO.WebApi;
using Selratia.Startup.DORRORO.WindowsService;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Startup.DORRORO.WindowsService;

public class Program
{
    public static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args)
    {
        var simpleInjectorContainer = SimpleInjectorContainerFactory.Create();
        IObjectFactory objectFactory = simpleInjectorContainer.ObjectFactory;

        ColibriPathProvider.SetUserConfigurationPath(Domain.WinForms.Services.ColibriPaths.Instance);
        // Must be assigned before the host runs, because Worker reads this static in ExecuteAsync.
        Worker.ObjectFactory = objectFactory;
        return Host.CreateDefaultBuilder(args)
            .UseWindowsService()
            .ConfigureServices((hostContext, services) =>
            {
                services.AddHostedService<Worker>();
            });
    }
}
