/*
 * Sets up log4net for the process. It makes sure a log folder exists under the user's local
 * application data and publishes the log file path as a log4net global context property. It then
 * loads the XML configuration embedded in this assembly as a manifest resource.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selratia.Startup.PdfCreator
{
    public static class Log4NetConfigurator
    {
        public static void Configure()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, "Cyvavo");
            path = Path.Combine(path, "Colibri");
            path = Path.Combine(path, "log");

            if (!Directory.Exists(path)) 
            { 
                Directory.CreateDirectory(path); 
            }

            // The property is set before XmlConfigurator.Configure runs at the end of this method,
            // so it already exists when the configuration is loaded.
            log4net.GlobalContext.Properties["LogFilePath"] =
                Path.Combine(path, "colibri.startup.pdfCreatorOnline.log");

            var assembly = Assembly.GetExecutingAssembly();
            // Single throws when no resource name, or more than one, ends with "log4net.config",
            // so startup stops instead of picking one.
            var resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith("log4net.config"));

            Stream stream = assembly.GetManifestResourceStream(resourceName)
                                  ?? throw new Exception("Could not load resource '" + resourceName + "'");

            log4net.Config.XmlConfigurator.Configure(stream);
        }
    }
}
