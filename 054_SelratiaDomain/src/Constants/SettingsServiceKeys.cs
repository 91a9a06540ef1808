/*
 * Names of settings entries: database connection keys, service frontend and backend URL keys, and
 * other options such as log level and JWT parameters. Only the key names live here; a value is
 * looked up under the name, so changing a string here changes which entry is read.
 */
namespace Selratia.Domain.Constants;

public static class SettingsServiceKeys
{
    // LOCAL Colibri Settings
    public const string SettingsKeyColibriDatabaseConnection = "ColibriDatabase";
    /// <summary>
    /// Key is CustomPropertyDatabase, without the Types part of the member name.
    /// </summary>
    public const string SettingsKeyCustomPropertyTypesDatabaseConnection = "CustomPropertyDatabase";
    /// <summary>
    /// ColorHub members map to Pos-named keys: this one reads PosApplicationInsights and the next
    /// PosDatabase, so config files must use the Pos names.
    /// </summary>
    public const string ColorHubApplicationInsightsKey = "PosApplicationInsights";
    public const string SettingsKeyColorHubDatabaseConnection = "PosDatabase";
    public const string SettingsKeyBrandAndDesignDatabaseConnection = "BrandAndDesignDatabase";
    public const string SettingsKeyMatchDatabaseConnection = "MatchDatabase";
    /// <summary>
    /// Member says ScientificEngine but the key is the shorter SeDatabase.
    /// </summary>
    public const string SettingsKeyScientificEngineDatabaseConnection = "SeDatabase";
    public const string SettingsKeyEvaluationDatabaseConnection = "EvaluationDatabase";

    // LOCAL Service Settings
    public const string SettingsKeyPosFrontendUrl = "PosFrontendUrl";
    public const string SettingsKeyPosBackendUrl = "PosBackendUrl";
    public const string SettingsKeyBrandAndDesignFrontendUrl = "BrandAndDesignFrontendUrl";
    public const string SettingsKeyBrandAndDesignBackendUrl = "BrandAndDesignBackendUrl";

    // LOCAL Other Settings
    public const string SettingsKeyCustomNamingDictionary = "CustomNamingDictionary";
    public const string SettingsKeyColibriLogLevel = "ColibriLogLevel";
    public const string JwtSecretBase64 = "JwtSecretBase64";
    public const string JwtSignatureAlgorithm = "JwtSignatureAlgorithm";
    public const string JwtDigestAlgorithm = "JwtDigestAlgorithm";
    public const string JwtIssuer = "JwtIssuer";
    public const string JwtAudience = "JwtAudience";
    public const string JwtTimeoutSeconds = "JwtTimeoutSeconds";
    public const string PlatformServicesBackendUrl = "PlatformServicesBackendUrl";
    public const string PlatformServicesFrontendUrl = "PlatformServicesFrontendUrl";



    public const string WebMatchingFrontendUrl = "WebMatchingFrontendUrl";
    public const string WebMatchingBackendUrl = "WebMatchingBackendUrl";

    /// <summary>
    /// ColorantSetManager members use keys beginning IngredientSetManager, both backend and
    /// frontend.
    /// </summary>
    public const string ColorantSetManagerBackendUrl = "IngredientSetManagerBackendUrl";
    public const string ColorantSetManagerFrontendUrl = "IngredientSetManagerFrontendUrl";

    public const string EvaluationFrontendUrl = "EvaluationFrontendUrl";
    public const string EvaluationBackendUrl = "EvaluationBackendUrl";

    /// <summary>
    /// Key SeServiceUrl does not follow the BackendUrl suffix used by the other URL keys.
    /// </summary>
    public const string ScientificEngineBackendUrl = "SeServiceUrl";

}
