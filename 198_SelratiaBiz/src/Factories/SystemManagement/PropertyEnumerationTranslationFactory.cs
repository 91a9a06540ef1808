/*
 * Creates PropertyEnumerationTranslation entities that hold one language's text for a property
 * enumeration, linked through the enumeration's oid. The overload that takes the enumeration
 * object only reads its Oid and defers to the Guid overload.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SystemManagement
{
    public class PropertyEnumerationTranslationFactory : EntityFactoryBase<PropertyEnumerationTranslation>, IPropertyEnumerationTranslationFactory
    {
        public PropertyEnumerationTranslation Create(Guid propertyEnumerationOid, string languageCode, string translationText)
        {
            var propertyEnumerationTranslation = Create();
            propertyEnumerationTranslation.PropertyEnumerationOid = propertyEnumerationOid;
            propertyEnumerationTranslation.LanguageCode = languageCode;
            propertyEnumerationTranslation.TranslationText = translationText;
            return propertyEnumerationTranslation;
        }

        /// <summary>
        /// Only propertyEnumeration.Oid is read, so a null argument throws NullReferenceException
        /// before any entity is created.
        /// </summary>
        public PropertyEnumerationTranslation Create(PropertyEnumeration propertyEnumeration, string languageCode, string translationText)
        {
            return Create(propertyEnumeration.Oid, languageCode, translationText);
        }
    }
}
