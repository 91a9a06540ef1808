/*
 * Names the configuration keys that force or set debug ports for the setting service and for the
 * frontends and backends of the color hub, brand-and-design, platform services, web matching,
 * colorant set manager and evaluation. Several fields share one string, so code using either name
 * reads or writes the same key.
 */
namespace Selratia.Domain.Constants
{
    public static class DebugConstants
    {
        public static readonly string DebugSettingServicePortKey = "DebugSettingServicePort";
        public static readonly string DebugColorHubFrontendPortKey = "DebugColorHubFrontendPort";
        public static readonly string DebugColorHubBackendPortKey = "DebugColorHubBackendPort";

        public static readonly string ForceSettingServicePort = "ForceSettingServicePort";

        public static readonly string ForceColorHubBackendPort = "ForceColorHubBackendPort";
        public static readonly string ForceColorHubFrontendPort = "ForceColorHubFrontendPort";
        /// <summary>
        /// Same strings as DebugColorHubBackendPortKey and DebugColorHubFrontendPortKey above; both
        /// names address one key.
        /// </summary>
        public static readonly string DebugColorHubBackendPort = "DebugColorHubBackendPort";
        public static readonly string DebugColorHubFrontendPort = "DebugColorHubFrontendPort";
        public static readonly string DebugBrandAndDesignFrontendPortKey = "DebugBrandAndDesignFrontendPort";
        public static readonly string DebugBrandAndDesignBackendPortKey = "DebugBrandAndDesignBackendPort";
        public static readonly string ForceBrandAndDesignBackendPort = "ForceBrandAndDesignBackendPort";
        public static readonly string ForceBrandAndDesignFrontendPort = "ForceBrandAndDesignFrontendPort";
        /// <summary>
        /// Equal to DebugBrandAndDesignBackendPortKey and DebugBrandAndDesignFrontendPortKey.
        /// </summary>
        public static readonly string DebugBrandAndDesignBackendPort = "DebugBrandAndDesignBackendPort";
        public static readonly string DebugBrandAndDesignFrontendPort = "DebugBrandAndDesignFrontendPort";

        /// <summary>
        /// Platform services have Force and Debug keys but no separate Key-suffixed names.
        /// </summary>
        public static readonly string ForcePlatformServicesBackendPort = "ForcePlatformServicesBackendPort";

        public static readonly string DebugPlatformServicesBackendPort = "DebugPlatformServicesBackendPort";

        public static readonly string ForcePlatformServicesFrontendPort = "ForcePlatformServicesFrontendPort";

        public static readonly string DebugPlatformServicesFrontendPort = "DebugPlatformServicesFrontendPort";

        public static readonly string ForceWebMatchingBackendPort = "ForceWebMatchingBackendPort";
        public static readonly string DebugWebMatchingBackendPort = "DebugWebMatchingBackendPort";
        public static readonly string ForceWebMatchingFrontendPort = "ForceWebMatchingFrontendPort";
        public static readonly string DebugWebMatchingFrontendPort = "DebugWebMatchingFrontendPort";

        /// <summary>
        /// These four fields are named for the colorant set manager, but the key text they carry
        /// says IngredientSetManager, and that text is what a matching configuration entry must
        /// use.
        /// </summary>
        public static readonly string ForceColorantSetManagerFrontendPort = "ForceIngredientSetManagerFrontendPort";
        public static readonly string DebugColorantSetManagerFrontendPort = "DebugIngredientSetManagerFrontendPort";
        public static readonly string ForceColorantSetManagerBackendPort = "ForceIngredientSetManagerBackendPort";
        public static readonly string DebugColorantSetManagerBackendPort = "DebugIngredientSetManagerBackendPort";
        /// <summary>
        /// The only key here without a Port suffix and without a Force companion.
        /// </summary>
        public static readonly string DebugScientificEngineBackend = "DebugScientificEngineBackend";

        public static readonly string ForceEvaluationBackendPort = "ForceEvaluationBackendPort";
        public static readonly string DebugEvaluationBackendPort = "DebugEvaluationBackendPort";

        public static readonly string ForceEvaluationFrontendPort = "ForceEvaluationFrontendPort";
        public static readonly string DebugEvaluationFrontendPort = "DebugEvaluationFrontendPort";
        /// <summary>
        /// These two repeat the strings of DebugEvaluationBackendPort and
        /// DebugEvaluationFrontendPort just above.
        /// </summary>
        public static readonly string DebugEvaluationBackendPortKey = "DebugEvaluationBackendPort";
        public static readonly string DebugEvaluationFrontendPortKey = "DebugEvaluationFrontendPort";
    }
}
