/*
 * Builds PropertyEnumerationTranslation entities, each pairing a language code and translation
 * text with one enumeration entry.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPropertyEnumerationTranslationFactory : IEntityFactoryBase<PropertyEnumerationTranslation>
{
    /// <summary>
    /// Identifies the enumeration only by its Oid; the overload below takes the PropertyEnumeration
    /// entity itself.
    /// </summary>
    PropertyEnumerationTranslation Create(
        Guid propertyEnumerationOid,
        string languageCode,
        string translationText
    );

    PropertyEnumerationTranslation Create(
        PropertyEnumeration propertyEnumeration,
        string languageCode,
        string translationText
    );
}
