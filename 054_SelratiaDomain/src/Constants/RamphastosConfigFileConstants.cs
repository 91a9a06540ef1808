/*
 * Configuration key names for the Ramphastos framework, Angular and cross-domain settings; each
 * value is RamphastosConfig_ followed by exactly the member name, so keys are unique and can be
 * found from the member name. As constants they are copied into calling assemblies at build time,
 * so a renamed key needs those assemblies rebuilt.
 */
namespace Selratia.Domain.Constants;

/// <summary>
/// Defines configuration file constants for Ramphastos
/// </summary>
public static class RamphastosConfigFileConstants
{
    //Framework
    public const string EnableFileSubstitution = "RamphastosConfig_EnableFileSubstitution";

    //Angular
    public const string EnableRamphastosInspector = "RamphastosConfig_EnableRamphastosInspector";

    /// <summary>
    /// Keeping the same prefix-plus-member-name pattern for new keys keeps them unique and easy to
    /// match against config files.
    /// </summary>
    public const string UseAngularTemplateCache = "RamphastosConfig_UseAngularTemplateCache";

    /// <summary>
    /// Keys ending in Strategy carry no list of allowed values here; the code reading each key
    /// decides what it accepts.
    /// </summary>
    public const string DiffPatchPropertyNotFoundStrategy = "RamphastosConfig_DiffPatchPropertyNotFoundStrategy";

    public const string InconsistentHeaderOrderStrategy = "RamphastosConfig_InconsistentHeaderOrderStrategy";

    public const string FatalErrorStrategy = "RamphastosConfig_FatalErrorStrategy";

    public const string ShowExceptionDetailsOnFatalError = "RamphastosConfig_ShowExceptionDetailsOnFatalError";

    public const string DeltaApplyExceptionStrategy = "RamphastosConfig_DeltaApplyExceptionStrategy";

    public const string CommandNotFoundStrategy = "RamphastosConfig_CommandNotFoundStrategy";

    public const string EnableAngularDebugInfo = "RamphastosConfig_EnableAngularDebugInfo";

    public const string EnableHtml5Mode = "RamphastosConfig_EnableHtml5Mode";

    public const string PropertySetterNotFoundStrategy = "RamphastosConfig_PropertySetterNotFoundStrategy";

    public const string UseUnMinifiedJavaScriptFiles = "RamphastosConfig_UseUnMinifiedJavaScriptFiles";

    public const string UseDiffPatchCache = "RamphastosConfig_UseDiffPatchCache";

    public const string DiffPatchDeltaThreshold = "RamphastosConfig_DiffPatchDeltaThreshold";

    public const string TranslationMode = "RamphastosConfig_TranslationMode";

    public const string LiveEditFlags = "RamphastosConfig_LiveEditFlags";

    public const string AngularDigestTtl = "RamphastosConfig_AngularDigestTtl";

    public const string TryUpdateMainExecutionContextPrincipal = "RamphastosConfig_TryUpdateMainExecutionContextPrincipal";

    public const string SessionClaimType = "RamphastosConfig_SessionClaimType";

    public const string MissingModuleRegistrationStrategy = "RamphastosConfig_MissingModuleRegistrationStrategy";

    public const string WriteSyncDebugInfo = "RamphastosConfig_WriteSyncDebugInfo";

    /// <summary>
    /// Seven keys starting with Deadlock follow, from DeadlockCheck to DeadlockCheckBackupLogFile.
    /// </summary>
    public const string DeadlockCheck = "RamphastosConfig_DeadlockCheck";

    public const string DeadlockCheckIntervalSeconds = "RamphastosConfig_DeadlockCheckIntervalSeconds";

    public const string DeadlockCheckStrategy = "RamphastosConfig_DeadlockCheckStrategy";

    public const string DeadlockCheckMaxMilliseconds = "RamphastosConfig_DeadlockCheckMaxMilliseconds";

    public const string DeadlockTestAssemblies = "RamphastosConfig_DeadlockTestAssemblies";

    public const string DeadlockTestAssembliesBlackList = "RamphastosConfig_DeadlockTestAssembliesBlackList";

    public const string DeadlockCheckBackupLogFile = "RamphastosConfig_DeadlockCheckBackupLogFile";

    public const string AllowInvasiveThreadInspections = "RamphastosConfig_AllowInvasiveThreadInspections";

    public const string EnableResourceHotReloading = "RamphastosConfig_EnableResourceHotReloading";

    public const string ResourceHotReloadingDirectories = "RamphastosConfig_ResourceHotReloadingDirectories";

    public const string DetailedModuleLogging = "RamphastosConfig_DetailedModuleLogging";

    public const string RoutingHistorySize = "RamphastosConfig_RoutingHistorySize";

    // Cross Domain
    public const string CrossDomainWhitelist = "RamphastosConfig_CrossDomainWhitelist";

    /// <summary>
    /// Listed after the cross-domain comment but, like every other key here, it just uses the
    /// RamphastosConfig_ prefix.
    /// </summary>
    public const string ExternalConfiguration = "RamphastosConfig_ExternalConfiguration";
}
