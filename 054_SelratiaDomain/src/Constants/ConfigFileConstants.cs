/*
 * Each string constant is the exact key text for a configuration setting, and that text can differ
 * from the constant's own name. Changing a string changes which setting is read. The class also
 * holds one int default. Because these members are const, their values are compiled into each
 * caller, so an edited value reaches an assembly only after that assembly is rebuilt.
 */
namespace Selratia.Domain.Constants
{
    public static class ConfigFileConstants
    {
        /// <summary>
        /// The stored keys say Recipe, not ServiceBus, so search configuration files by the string,
        /// not by the constant name.
        /// </summary>
        public const string ServiceBusRequestQueueName = "RecipeRequestQueueName";
        public const string ServiceBusAnswerQueueName = "RecipeAnswerQueueName";
        public const string SqlConnectionString = "SqlConnectionString";
        /// <summary>
        /// This key text contains dots, and no other key in the class does.
        /// </summary>
        public const string ServiceBusConnectionString = "Microsoft.ServiceBus.ConnectionString";
        public const string DbAccessFramework = "DbAccessFramework";
        public const string WebApiUrl = "WebApiUrl";
        public const string WebApiDbAccessApiKey = "WebApiDbAccessApiKey";
        public const string ValidWebApiDbAccessApiKeys = "ValidWebApiDbAccessApiKeys";

        public const string DiFrameworkType = "DiFrameworkType";
        public const string CalculatorNodeTasks = "CalculatorNodeTasks";
        public const string CalculationNodeMaxNumAnswersPerMessage = "CalculationNodeMaxNumAnswersPerMessage";
        public const string CalculationServerSaveTasks = "CalculationServerSaveTasks";
        public const string CalculationServerNumStandardsPerRequest = "CalculationServerNumStandardsPerRequest";
        public const string AutoStartTestMode = "AutoStartTestMode";
        public const string ForceColibriInProcessCalculation = "ForceColibriInProcessCalculation";
        public const string ForceColibriInMemoryQueue = "ForceColibriInMemoryQueue";

        /// <summary>
        /// The key text begins lowercase, as checkConnectionTimeout does, while the other keys
        /// begin with a capital.
        /// </summary>
        public const string CefLogSeverity = "cefLogSeverity";
        public const string UseCloudConfigurationManager = "UseCloudConfigurationManager";

        public const string PowerBiEventPushEndpoint = "PowerBiEventPushEndpoint";
        public const string PowerBiEventPushEndpointKey = "PowerBiEventPushEndpointKey";

        
        public const string MonitoringUrls = "MonitoringUrls";
        public const string AllowForceAutoHealStatusCode = "AllowForceAutoHealStatusCode";
        public const string AutoHealingSuggestedStatusCode = "AutoHealingSuggestedStatusCode";


        public const string SqlTimeout = "SqlTimeout";
        public const string CheckConnectionTimeout = "checkConnectionTimeout";
        public const string HtmlDomTimeoutInSeconds = "HtmlDomTimeoutInSeconds";

        public const string SchemaServerAndPort = "SchemaServerAndPort";
        public const string BasePath = "BasePath";
        /// <summary>
        /// The key text has an underscore that the constant name drops.
        /// </summary>
        public const string SettingsServerApplicationUri = "SettingsServer_ApplicationUri";
        public const string LocalSettingServiceApiKey = "LocalSettingServiceApiKey";
        public const string PlatformId = "PlatformId";

        /// <summary>
        /// The constant name and the key text have different prefixes, so searching configuration
        /// files for the constant's name finds nothing.
        /// </summary>
        public const string ColorHubApplicationInsightConnectionString = "PosApplicationInsightConnectionString";

        public const string TotalSubprocessStartupTimeoutSeconds = "TotalSubprocessStartupTimeoutSeconds";
        public const string SingleSubprocessStartupTimeoutSeconds = "SingleSubprocessStartupTimeoutSeconds";

        

        /// <summary>
        /// Keys in this group and in the IdentityCache group below contain an underscore after the
        /// cache name. For example, the constant WebResultCacheCacheEntryIdleTimeoutSecs holds the
        /// key WebResultCache_CacheEntryIdleTimeoutSecs.
        /// </summary>
        public const string WebResultCacheGarbageCacheCleanupIntervalSecs = "WebResultCache_GarbageCacheCleanupIntervalSecs";
        public const string WebResultCachePerClientCacheIdleTimeoutSecs = "WebResultCache_PerClientCacheIdleTimeoutSecs";
        public const string WebResultCacheCacheEntryIdleTimeoutSecs = "WebResultCache_CacheEntryIdleTimeoutSecs";

        public const string IdentityCacheCleanupIntervalSecs = "IdentityCache_CleanupIntervalSecs";
        public const string IdentityCacheCreationEntryTimeoutSecs = "IdentityCache_CreationEntryTimeoutSecs";
        public const string IdentityCacheIdleTimeoutSecs = "IdentityCache_IdleTimeoutSecs";

        
        /// <summary>
        /// The member that follows is an int of 60, the only member in this class that isn't a key
        /// string.
        /// </summary>
        public const string SettingsServerDataCacheTimeOutInSeconds = "SettingsServerDataCacheTimeOutInSeconds";
        public const int DefaultSettingsServerDataCacheTimeOutInSeconds = 60;

        /// <summary>
        /// These are only the names of the JWT and refresh-token settings; no secret or setting
        /// value is stored here.
        /// </summary>
        public const string JwtSecretBase64 = "JwtSecretBase64";
        public const string JwtSignatureAlgorithm = "JwtSignatureAlgorithm";
        public const string JwtDigestAlgorithm = "JwtDigestAlgorithm";
        public const string JwtTimeoutSeconds = "JwtTimeoutSeconds";
        public const string JwtIssuer = "JwtIssuer";
        public const string JwtAudience = "JwtAudience";
        public const string RefreshTokenTimeoutSeconds = "RefreshTokenTimeoutSeconds";

        public const string LiveEditModeEnabled = "LiveEditModeEnabled";
        public const string LiveEditPath = "LiveEditPath";

        public const string StylingPackageCreationOnShutdown = "StylingPackageCreationOnShutdown";

        public const string CustomBrandingPackagePath = "CustomBrandingPackagePath";
        public const string UseCustomBranding = "UseCustomBranding";

        public const string IgnoreWrongSqlServerVersion = "IgnoreWrongSqlServerVersion";

        public const string UseClassicMode = "UseClassicMode";

        public const string UseClassicHybridMode = "UseClassicHybridMode";

        public const string EmeasShowObsoleteUserLogin = "EmeasShowObsoleteUserLogin";

        public const string UseExternalIdentityProvider = "UseExternalIdentityProvider";

        public const string DisplayAdditionalInformation = "DisplayAdditionalInformation";
    }
}
