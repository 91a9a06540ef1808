using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
/// Project value type for enumeration translations.
/// </summary>
public class PropertyEnumerationTranslation
{
    /// <summary>
    /// Records OID. 
    /// </summary>
    public Guid Oid { get; set; }

    /// <summary>
    /// Property enumeration OID.
    /// </summary>
    public Guid PropertyEnumerationOid { get; set; }

    /// <summary>
    /// Translation locale.
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    /// Translated text.
    /// </summary>
    public string TranslationText { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEnumerationTranslation" /> class from exist values (Database).
    /// </summary>
    /// <param name="oid">Database OID</param>
    /// <param name="propertyEnumerationOid">Property enumeration OID.</param>
    /// <param name="languageCode">Language code.</param>
    /// <param name="translationText">Translated text.</param>
    public PropertyEnumerationTranslation(Guid oid, Guid propertyEnumerationOid, string languageCode,
        string translationText)
    {
        // This overload keeps the identifier it is given, so it is used to rebuild existing rows
        // rather than create new ones.
        Oid = oid;
        PropertyEnumerationOid = propertyEnumerationOid;
        LanguageCode = languageCode;
        // The mapping constructor passes TranslationText through EmptyString before it reaches
        // here, while LanguageCode is only cast directly.
        TranslationText = translationText;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyEnumerationTranslation" /> class from database entity.
    /// </summary>
    /// <param name="propertyEnumerationOid">Property enumeration type OID.</param>
    /// <param name="entity">Entity to map values from.</param>
    public PropertyEnumerationTranslation(Guid propertyEnumerationOid, PropertyEnumerationTranslationEntity entity) :
        this(MsSqlServerSequentialGuidCreator.NewGuid(), propertyEnumerationOid, (string)entity.LanguageCode,
            (string)(EmptyString)entity.TranslationText)
    {
    }
}
