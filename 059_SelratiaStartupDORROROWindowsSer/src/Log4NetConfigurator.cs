/*
 * Ensures a log folder exists under local application data, publishes the log file path as a
 * global property, then loads log4net's configuration from a resource embedded in this assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;

namespace Selratia.Startup.DORRORO.WindowsService;

public static class Log4NetConfigurator
{
    public static void Configure()
    {
        // LOGGING:
        string userFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        userFolderPath = Path.Combine(userFolderPath, "Cyvavo");
        userFolderPath = Path.Combine(userFolderPath, "Colibri");
        userFolderPath = Path.Combine(userFolderPath, "log");
        if (!Directory.Exists(userFolderPath))
        {
            Directory.CreateDirectory(userFolderPath);
        }

        // Set before configuring, so the property exists when log4net reads its configuration.
        GlobalContext.Properties["LogFilePath"] =
            Path.Combine(userFolderPath, "colibri.startup.DORRORO.WindowsService.log");

        // Load the log4net.config stream
        var assy = Assembly.GetExecutingAssembly();
        // Single throws unless exactly one embedded resource name ends with log4net.config.
        string? resourceName = assy.GetManifestResourceNames().Single(str => str.EndsWith("log4net.config"));
        Stream? streamLog4Net = assy.GetManifestResourceStream(resourceName);
        log4net.Config.XmlConfigurator.Configure(streamLog4Net);
    }
}
