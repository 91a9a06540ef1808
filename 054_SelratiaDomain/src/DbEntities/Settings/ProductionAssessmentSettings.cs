/*
 * Connection, save-path and template settings for production assessment, with two obsolete members
 * kept in place. A plain new instance leaves every string and nullable member null.
 * CreateDefaultProductionAssessmentSettings instead fills them with the same destination string
 * and one path schema shared by recipes, color quality and standards, plus empty Guids. Most
 * aliases are the full property names; the standard, search-mode and collection entries use short
 * ones.
 */
namespace Selratia.Domain.DbEntities.Settings;

using System;
using global::Selratia.Domain.Abstractions;

public class ProductionAssessmentSettings
{
    [ModelProperty(PropertyAlias = "ProductionAssessmentUrl")]
    public string ProductionAssessmentUrl { get; set; }

    [ModelProperty(PropertyAlias = "ProductionAssessmentApiKey")]
    public string ProductionAssessmentApiKey { get; set; }

    [ModelProperty(PropertyAlias = "RecipeSaveDestinationPathOverride")]
    public string RecipeSaveDestinationPathOverride { get; set; }

    [ModelProperty(PropertyAlias = "RecipeSavePathSchemaOverride")]
    public string RecipeSavePathSchemaOverride { get; set; }

    /// <summary>
    /// Nullable, so an instance built with new reads null here until set, whereas the factory sets
    /// 3.
    /// </summary>
    [ModelProperty(PropertyAlias = "MinimumNumberOfAverages")]
    public int? MinimumNumberOfAverages { get; set; }

    [ModelProperty(PropertyAlias = "ColorQualitySaveDestinationPathOverride")]
    public string ColorQualitySaveDestinationPathOverride { get; set; }

    [ModelProperty(PropertyAlias = "ColorQualitySavePathSchemaOverride")]
    public string ColorQualitySavePathSchemaOverride { get; set; }

    /// <summary>
    /// Declared as Guid? rather than Guid, so an unset null value differs from the factory's
    /// Guid.Empty.
    /// </summary>
    [ModelProperty(PropertyAlias = "ColorQualityTemplateOid")]
    public Guid? ColorQualityTemplateOid { get; set; }

    [ModelProperty(PropertyAlias = "StSaDePa")]
    public string StandardSaveDestinationPathOverride { get; set; }

    [ModelProperty(PropertyAlias = "StSaPaSc")]
    public string StandardSavePathSchemaOverride { get; set; }

    [ModelProperty(PropertyAlias = "UsSeMo")]
    public bool UseSearchMode { get; set; }

    [ModelProperty(PropertyAlias = "OiCoStPu")]
    public Guid CollectionOidForStandardPush { get; set; }

    /// <summary>
    /// Persisted to preserve BLOB deserialization for user rows serialised with
    /// the older shape that included Hub-search-mode toggles.
    /// </summary>
    [Obsolete("HubOnlyMode has been retired. Kept only for BLOB deserialization compatibility.")]
    [ModelProperty(PropertyAlias = "HoMode")]
    public bool HubOnlyMode { get; set; }

    /// <summary>
    /// Persisted to preserve BLOB deserialization for user rows serialised with
    /// the older shape that included Hub-search-mode toggles.
    /// </summary>
    [Obsolete("HubOnlySearchMode has been retired. Kept only for BLOB deserialization compatibility.")]
    [ModelProperty(PropertyAlias = "HoSchMd")]
    public int? HubOnlySearchMode { get; set; }

    /// <summary>
    /// HubOnlyMode and HubOnlySearchMode are left out of the initializer, so they keep false and
    /// null. The URL and API key start as empty strings rather than null. Each call returns a new
    /// instance that the caller owns.
    /// </summary>
    public static ProductionAssessmentSettings CreateDefaultProductionAssessmentSettings()
    {
        return new ProductionAssessmentSettings
        {
            ProductionAssessmentUrl = string.Empty,
            ProductionAssessmentApiKey = string.Empty,
            RecipeSaveDestinationPathOverride = "ProductionAssessment",
            RecipeSavePathSchemaOverride = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>",
            ColorQualitySaveDestinationPathOverride = "ProductionAssessment",
            ColorQualitySavePathSchemaOverride = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>",
            ColorQualityTemplateOid = Guid.Empty,
            MinimumNumberOfAverages = 3,
            StandardSaveDestinationPathOverride = "ProductionAssessment",
            StandardSavePathSchemaOverride = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>",
            UseSearchMode = false,
            CollectionOidForStandardPush = Guid.Empty
        };
    }
}
