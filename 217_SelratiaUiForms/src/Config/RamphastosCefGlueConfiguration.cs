/*
 * Sets up the global CefGlue configuration in three steps: defaults, then configuration-file
 * overrides, then fixed values.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Startup.Common.Abstractions;
using ObriLin.CefGlue.Core;

namespace Selratia.Ui.Forms.Config
{
    public class RamphastosCefGlueConfiguration
    {
        public static string LogPathOverride;

        public static void Apply()
        {
            SetConfiguration();
        }

        private static void SetConfiguration()
        {
            ServiceLocator.ObjectFactory.Create<IAppType>();

            // These defaults are written first, so configuration keys read in the next step can
            // replace them.
            RamphastosCefGlueConfig.SingleProcess = false;
            RamphastosCefGlueConfig.UseSubProcess = true;
            RamphastosCefGlueConfig.CefLogSeverity = ObriLin.CefGlue.Core.Config.LogSeverity.Info;

            // Now overwrite settings from the config file if they contain these entries
            RamphastosCefGlueConfigManager.SetFromConfigFile();

            // These four are written after the configuration file is applied, so these values are
            // final whatever the file contains.
            RamphastosCefGlueConfig.AllowCrossDomainRequest = true;
            RamphastosCefGlueConfig.CrossDomainRequestStrategy = ObriLin.Core.Configuration.CrossDomainExceptionStrategy.Explicit;
            RamphastosCefGlueConfig.AllowPopup = true;
            RamphastosCefGlueConfig.AllowManipulatePopupAuthority = true;
        }
    }
}
