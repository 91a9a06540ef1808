/*
 * Carries server settings as settable strings: a platform id, a JSON naming dictionary, a platform
 * token and frontend and backend URLs for several services. Either constructor sets every
 * property, and Create copies an existing instance through the full constructor. Adding a property
 * means extending the full constructor, the empty-string chain and Create together; otherwise the
 * new value is left null by the parameterless constructor and lost in copies.
 */
namespace Selratia.Domain.Tuples;

public class SettingsServerSettingsDto
{
    /// <summary>
    /// Chains to the full constructor with an empty string for each of the seventeen values, so no
    /// property starts null despite its non-nullable type. Named arguments keep each value matched
    /// to its parameter.
    /// </summary>
    public SettingsServerSettingsDto()
        : this(
            platformId: "", 
            externalUrlNewLibrary: "",
            externalUrlColorHubFrontend: "",
            externalUrlColorHubBackend: "",
            externalUrlBrandAndDesignFrontend: "",
            externalUrlBrandAndDesignBackend: "", 
            customNamingDictionaryJson: "", 
            platformConcernJwt: "",
            externalUrlPlatformServicesBackend: "",
            externalUrlSubProcessFrontend: "", 
            externalUrlWebMatchingFrontend: "", 
            externalUrlWebMatchingBackend: "",
            externalUrlEvaluationFrontend: "",
            externalUrlEvaluationBackend: "",
            externalUrlScientificEngineBackend: "",
            externalUrlColorantSetManagerFrontend: "",
            externalUrlColorantSetManagerBackend: "")
    {
    }

    /// <summary>
    /// The parameter order here differs from the order the properties are declared in, so
    /// positional callers must follow this list, not the property list.
    /// </summary>
    public SettingsServerSettingsDto(
        string platformId, 
        string externalUrlNewLibrary, 
        string externalUrlColorHubFrontend, 
        string externalUrlColorHubBackend,
        string externalUrlBrandAndDesignFrontend,
        string externalUrlBrandAndDesignBackend, 
        string customNamingDictionaryJson, 
        string platformConcernJwt,
        string externalUrlPlatformServicesBackend,
        string externalUrlSubProcessFrontend, 
        string externalUrlWebMatchingFrontend, 
        string externalUrlWebMatchingBackend, 
        string externalUrlEvaluationFrontend, 
        string externalUrlEvaluationBackend, 
        string externalUrlScientificEngineBackend, 
        string externalUrlColorantSetManagerFrontend,
        string externalUrlColorantSetManagerBackend)

    {
        PlatformId = platformId;
        ExternalUrlNewLibrary = externalUrlNewLibrary;
        ExternalUrlColorHubFrontend = externalUrlColorHubFrontend;
        ExternalUrlColorHubBackend = externalUrlColorHubBackend;
        ExternalUrlBrandAndDesignFrontend = externalUrlBrandAndDesignFrontend;
        ExternalUrlBrandAndDesignBackend = externalUrlBrandAndDesignBackend;
        CustomNamingDictionaryJson = customNamingDictionaryJson;
        PlatformConcernJwt = platformConcernJwt;
        ExternalUrlPlatformServicesBackend = externalUrlPlatformServicesBackend;
        ExternalUrlSubProcessFrontend = externalUrlSubProcessFrontend;
        ExternalUrlWebMatchingFrontend = externalUrlWebMatchingFrontend;
        ExternalUrlWebMatchingBackend = externalUrlWebMatchingBackend;
        ExternalUrlEvaluationFrontend = externalUrlEvaluationFrontend;
        ExternalUrlEvaluationBackend = externalUrlEvaluationBackend;
        ExternalUrlScientificEngineBackend = externalUrlScientificEngineBackend;
        ExternalUrlColorantSetManagerFrontend = externalUrlColorantSetManagerFrontend;
        ExternalUrlColorantSetManagerBackend = externalUrlColorantSetManagerBackend;
    }
    /// <summary>
    /// All setters are public, so an instance can be filled or changed property by property after
    /// construction.
    /// </summary>
    public string PlatformId { get; set; }
    public string ExternalUrlNewLibrary { get; set; }
    public string ExternalUrlColorHubFrontend { get; set; }
    public string ExternalUrlColorHubBackend { get; set; }
    public string ExternalUrlBrandAndDesignFrontend { get; set; }
    public string ExternalUrlBrandAndDesignBackend { get; set; }
    public string ExternalUrlWebMatchingFrontend { get; set; }
    public string ExternalUrlWebMatchingBackend { get; set; }
    public string ExternalUrlColorantSetManagerFrontend { get; set; }
    public string ExternalUrlColorantSetManagerBackend { get; set; }
    public string ExternalUrlEvaluationFrontend { get; set; }
    public string ExternalUrlEvaluationBackend { get; set; }
    public string ExternalUrlScientificEngineBackend { get; set; }
    public string CustomNamingDictionaryJson { get; set; }
    public string PlatformConcernJwt { get; set; }
    public string ExternalUrlPlatformServicesBackend { get; set; }
    public string ExternalUrlSubProcessFrontend { get; set; }

    /// <summary>
    /// Builds a new instance holding the same seventeen values, passed positionally in constructor
    /// order. Because strings are immutable, later changes to either instance do not affect the
    /// other; a null argument throws NullReferenceException.
    /// </summary>
    public static SettingsServerSettingsDto Create(SettingsServerSettingsDto s)
        => new(s.PlatformId, s.ExternalUrlNewLibrary, s.ExternalUrlColorHubFrontend, s.ExternalUrlColorHubBackend, s.ExternalUrlBrandAndDesignFrontend, s.ExternalUrlBrandAndDesignBackend, s.CustomNamingDictionaryJson, s.PlatformConcernJwt, s.ExternalUrlPlatformServicesBackend, s.ExternalUrlSubProcessFrontend, s.ExternalUrlWebMatchingFrontend, s.ExternalUrlWebMatchingBackend, s.ExternalUrlEvaluationFrontend, s.ExternalUrlEvaluationBackend, s.ExternalUrlScientificEngineBackend, s.ExternalUrlColorantSetManagerFrontend, s.ExternalUrlColorantSetManagerBackend);
}
