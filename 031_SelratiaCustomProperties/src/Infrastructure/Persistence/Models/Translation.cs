using System;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
/// Project value for translations from shared tables.
/// </summary>
public class Translation
{
    /// <summary>
    /// Record OID.
    /// </summary>
    public Guid TranslationOid { get; set; }

    /// <summary>
    /// Locale code.
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    /// Shared key.
    /// </summary>
    public string TranslationKey { get; set; }


    /// <summary>
    /// Translated text.
    /// </summary>
    public string TranslationText { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Translation" /> class from database values.
    /// </summary>
    /// <param name="translationOid">Record OID.</param>
    /// <param name="languageCode">Locale code.</param>
    /// <param name="translationKey">Exact specific key.</param>
    /// <param name="translationText">Translated text.</param>
    public Translation(Guid translationOid, string languageCode, string translationKey, string translationText)
    {
        // TranslationKey holds the property type's string identifier, which is how
        // TranslationQueries matches translations to property types.
        TranslationOid = translationOid;
        LanguageCode = languageCode;
        TranslationKey = translationKey;
        // The new-value constructor passes the text through EmptyString and takes the key from
        // PropertyTypeId, so key lookups depend on that identifier staying the same.
        TranslationText = translationText;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Translation" /> class from new database values.
    /// </summary>
    /// <param name="propertyTypeEntity">Property type entity.</param>
    /// <param name="propertyTypeTranslationEntity">Property type translation entity.</param>
    public Translation(PropertyTypeEntity propertyTypeEntity, PropertyTypeTranslationEntity propertyTypeTranslationEntity) :
        this(MsSqlServerSequentialGuidCreator.NewGuid(), (string)propertyTypeTranslationEntity.LanguageCode,
            propertyTypeEntity.PropertyTypeId, (string)(EmptyString)propertyTypeTranslationEntity.TranslationText)
    {
    }
}
