/*
 * Sets up log4net before the host starts. It makes sure a log folder under local application data
 * exists, publishes the log file path as a global property and loads the XML configuration
 * embedded in this assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selratia.Startup.DORRORO.WebApi;

public static class Log4NetConfigurator
{
    public static void Configure()
    {
        var logBaseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        logBaseDir = Path.Combine(logBaseDir, "Cyvavo");
        logBaseDir = Path.Combine(logBaseDir, "Colibri");
        logBaseDir = Path.Combine(logBaseDir, "log");
        if (!Directory.Exists(logBaseDir))
        {
            Directory.CreateDirectory(logBaseDir);
        }
        // Set before XmlConfigurator.Configure runs, so the embedded configuration can use the
        // property once it is loaded.
        log4net.GlobalContext.Properties["LogFilePath"] = Path.Combine(logBaseDir, "colibri.startup.DORRORO.WebApi.log");

        var assembly = Assembly.GetExecutingAssembly();
        // Single throws unless exactly one embedded resource name ends with log4net.config.
        var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith("log4net.config"));
        var logDefinition = assembly.GetManifestResourceStream(resourceName);
        log4net.Config.XmlConfigurator.Configure(logDefinition);
    }
}
