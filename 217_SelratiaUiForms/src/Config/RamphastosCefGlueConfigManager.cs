/*
 * Copies optional settings from the application configuration onto the static
 * RamphastosCefGlueConfig properties. Each call pairs a configuration key with a setter for one
 * property. The explicit parameter type of the lambda fixes the value type for that key: bool,
 * int, string or an enum.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using ObriLin.CefGlue.Core;
using ObriLin.CefGlue.Core.Config;
using ObriLin.Core.Configuration;

namespace Selratia.Ui.Forms.Config
{
    public static class RamphastosCefGlueConfigManager
    {
        /// <summary>
        /// This is resolved from the service locator when the class is first initialized. The
        /// locator's object factory must therefore be ready before SetFromConfigFile is called.
        /// </summary>
        private static readonly IConfigurationManager ConfigurationManager = ServiceLocator.ObjectFactory.Create<IConfigurationManager>();

        /// <summary>
        /// RamphastosCefGlueConfiguration calls this after writing its own defaults and before
        /// forcing a few values. Keys handled here therefore override the defaults but not the
        /// forced values.
        /// </summary>
        public static void SetFromConfigFile()
        {
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_EnableRemoteDebugging", (bool s) => RamphastosCefGlueConfig.EnableRemoteDebugging = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_CefGlueRemoteDebuggingPort", (int s) => RamphastosCefGlueConfig.RemoteDebuggingPort = s);
            // The enum-typed keys (CrossDomainExceptionStrategy here and LogSeverity below) are
            // read as values of those enums.
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_CrossDomainRequestStrategy", (CrossDomainExceptionStrategy s) => RamphastosCefGlueConfig.CrossDomainRequestStrategy = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_CefLogSeverity", (LogSeverity s) => RamphastosCefGlueConfig.CefLogSeverity = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_CefLogFile", (string s) => RamphastosCefGlueConfig.CefLogFile = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_CefCachePath", (string s) => RamphastosCefGlueConfig.CefCachePath = s);
            // SingleProcess and UseSubProcess (below) default to false and true before this runs,
            // so a key here is the only way to change them.
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_SingleProcess", (bool s) => RamphastosCefGlueConfig.SingleProcess = s);
            // AllowCrossDomainRequest, CrossDomainRequestStrategy, AllowPopup and
            // AllowManipulatePopupAuthority are set again after this method returns. Values read
            // for those keys do not last.
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_AllowCrossDomainRequest", (bool s) => RamphastosCefGlueConfig.AllowCrossDomainRequest = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_AllowPopup", (bool s) => RamphastosCefGlueConfig.AllowPopup = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_LogFailingJavaScriptOnException", (bool s) => RamphastosCefGlueConfig.LogFailingJavaScriptOnException = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_UseFullCefMessageLoop", (bool s) => RamphastosCefGlueConfig.UseFullCefMessageLoop = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_UseMultiThreadedMessageLoopOnWindows", (bool s) => RamphastosCefGlueConfig.UseMultiThreadedMessageLoopOnWindows = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_NoSandbox", (bool s) => RamphastosCefGlueConfig.NoSandbox = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_UseSubProcess", (bool s) => RamphastosCefGlueConfig.UseSubProcess = s);
            // The sub-process path has no default in the shown code. It is set only when its key
            // is read from the configuration.
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_SubProcessPath", (string s) => RamphastosCefGlueConfig.SubProcessPath = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_AllowManipulatePopupAuthority", (bool s) => RamphastosCefGlueConfig.AllowManipulatePopupAuthority = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_AllowMailto", (bool s) => RamphastosCefGlueConfig.AllowMailto = s);
            ConfigurationManager.SetSettingIfDefined("RamphastosCefGlue_LogBrowserConsole", (bool s) => RamphastosCefGlueConfig.LogBrowserConsole = s);
        }
    }
}
