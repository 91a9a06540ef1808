/*
 * Copies optional settings from the application's configuration into the static
 * ObriLin.Core.RamphastosConfig, one key per property. Every key is the prefix "RamphastosConfig_"
 * followed by the name of the RamphastosConfig property its lambda assigns. The lambda's declared
 * parameter type (bool, int, string, an enum, a string list or a read-only dictionary) is the type
 * the value is handed over as. RamphastosConfiguration.SetConfiguration calls SetFromConfigFile
 * partway through its own assignments. So a file value wins over anything set before that call,
 * and is overwritten by anything set after it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using ObriLin.Core;
using ObriLin.Core.Configuration;

namespace Selratia.Ui.RamphConfig
{
    /// <summary>
    /// The Ramphastos config manager reads config values from the configuration file and applies them to the Ramphastos configuration.
    /// </summary>
    public static class RamphastosConfigManager
    {
        /// <summary>
        /// Resolved through the service locator when the class is first used, so the locator must
        /// be set up before SetFromConfigFile runs. If resolving throws, the failure surfaces as a
        /// TypeInitializationException at that first use.
        /// </summary>
        private static readonly IConfigurationManager ConfigurationManager = ObjectFactory.Create<IConfigurationManager>();

        /// <summary>
        /// Each line is independent and they run in the order written, so a key missing from the
        /// configuration affects only its own property. A new setting follows the same pattern: key
        /// prefix plus property name, and a lambda typed to match the property.
        /// </summary>
        public static void SetFromConfigFile()
        {
            // The lambda receives the configured value already typed and writes it straight to the
            // matching static property; no validation or range check happens here.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_EnableFileSubstitution", (bool s) => { ObriLin.Core.RamphastosConfig.EnableFileSubstitution = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_EnableRamphastosInspector", (bool s) => { ObriLin.Core.RamphastosConfig.EnableRamphastosInspector = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_UseAngularTemplateCache", (bool s) => { ObriLin.Core.RamphastosConfig.UseAngularTemplateCache = s; });
            // Enum-typed settings such as this one are passed to the lambda as the strategy enum
            // itself, so the configured value must correspond to a member of that enum type.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DiffPatchPropertyNotFoundStrategy", (DiffPatchPropertyNotFoundStrategy s) => { ObriLin.Core.RamphastosConfig.DiffPatchPropertyNotFoundStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_InconsistentHeaderOrderStrategy", (InconsistentHeaderOrderStrategy s) => { ObriLin.Core.RamphastosConfig.InconsistentHeaderOrderStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_FatalErrorStrategy", (FatalErrorStrategy s) => { ObriLin.Core.RamphastosConfig.FatalErrorStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_ShowExceptionDetailsOnFatalError", (bool s) => { ObriLin.Core.RamphastosConfig.ShowExceptionDetailsOnFatalError = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeltaApplyExceptionStrategy", (DeltaApplyExceptionStrategy s) => { ObriLin.Core.RamphastosConfig.DeltaApplyExceptionStrategy = s; });
            // Any value read for this key does not survive startup: SetConfiguration sets
            // CommandNotFoundStrategy to Nothing right after this method returns. The same holds
            // for UseDiffPatchCache, TryUpdateMainExecutionContextPrincipal, EnableHtml5Mode and
            // TranslationMode below.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_CommandNotFoundStrategy", (CommandNotFoundStrategy s) => { ObriLin.Core.RamphastosConfig.CommandNotFoundStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_EnableAngularDebugInfo", (bool s) => { ObriLin.Core.RamphastosConfig.EnableAngularDebugInfo = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_EnableHtml5Mode", (bool s) => { ObriLin.Core.RamphastosConfig.EnableHtml5Mode = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_PropertySetterNotFoundStrategy", (PropertySetterNotFoundStrategy s) => { ObriLin.Core.RamphastosConfig.PropertySetterNotFoundStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_UseUnMinifiedJavaScriptFiles", (bool s) => { ObriLin.Core.RamphastosConfig.UseUnMinifiedJavaScriptFiles = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_UseDiffPatchCache", (bool s) => { ObriLin.Core.RamphastosConfig.UseDiffPatchCache = s; });
            // Whatever is read here replaces the default of 5 that SetConfiguration assigns just
            // before calling this method.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DiffPatchDeltaThreshold", (int s) => { ObriLin.Core.RamphastosConfig.DiffPatchDeltaThreshold = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_TranslationMode", (TranslationMode s) => { ObriLin.Core.RamphastosConfig.TranslationMode = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_LiveEditFlags", (LiveEditFlags s) => { ObriLin.Core.RamphastosConfig.LiveEditFlags = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_AngularDigestTtl", (int s) => { ObriLin.Core.RamphastosConfig.AngularDigestTtl = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_TryUpdateMainExecutionContextPrincipal", (bool s) => { ObriLin.Core.RamphastosConfig.TryUpdateMainExecutionContextPrincipal = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_SessionClaimType", (string s) => { ObriLin.Core.RamphastosConfig.SessionClaimType = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_MissingModuleRegistrationStrategy", (MissingModuleRegistrationStrategy s) => { ObriLin.Core.RamphastosConfig.MissingModuleRegistrationStrategy = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_WriteSyncDebugInfo", (bool s) => { ObriLin.Core.RamphastosConfig.WriteSyncDebugInfo = s; });
            // DeadlockCheck and the related interval, strategy, assembly lists, timeout and
            // backup-file settings that follow are applied one by one. Each keeps its previous
            // value when its key is not defined.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockCheck", (DeadlockCheck s) => { ObriLin.Core.RamphastosConfig.DeadlockCheck = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockCheckIntervalSeconds", (int s) => { ObriLin.Core.RamphastosConfig.DeadlockCheckIntervalSeconds = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockCheckStrategy", (DeadlockCheckStrategy s) => { ObriLin.Core.RamphastosConfig.DeadlockCheckStrategy = s; });
            // List-valued settings are delivered as List<string> and assigned as whole lists,
            // replacing the previous value rather than adding to it.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockTestAssemblies", (List<string> s) => { ObriLin.Core.RamphastosConfig.DeadlockTestAssemblies = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockTestAssembliesBlackList", (List<string> s) => { ObriLin.Core.RamphastosConfig.DeadlockTestAssembliesBlackList = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockCheckMaxMilliseconds", (int s) => { ObriLin.Core.RamphastosConfig.DeadlockCheckMaxMilliseconds = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DeadlockCheckBackupLogFile", (string s) => { ObriLin.Core.RamphastosConfig.DeadlockCheckBackupLogFile = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_AllowInvasiveThreadInspections", (bool s) => { ObriLin.Core.RamphastosConfig.AllowInvasiveThreadInspections = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_EnableResourceHotReloading", (bool s) => { ObriLin.Core.RamphastosConfig.EnableResourceHotReloading = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_ResourceHotReloadingDirectories", (List<string> s) => { ObriLin.Core.RamphastosConfig.ResourceHotReloadingDirectories = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_DetailedModuleLogging", (bool s) => { ObriLin.Core.RamphastosConfig.DetailedModuleLogging = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_RoutingHistorySize", (int s) => { ObriLin.Core.RamphastosConfig.RoutingHistorySize = s; });
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_CrossDomainWhitelist", (List<string> s) => { ObriLin.Core.RamphastosConfig.CrossDomainWhitelist = s; });
            // The only dictionary-typed setting; it is delivered as a ReadOnlyDictionary<string,
            // string> and replaces ExternalConfiguration as a whole.
            ConfigurationManager.SetSettingIfDefined("RamphastosConfig_ExternalConfiguration", (ReadOnlyDictionary<string, string> s) => { ObriLin.Core.RamphastosConfig.ExternalConfiguration = s; });
        }
    }
}
