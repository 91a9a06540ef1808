/*
 * Creates a Translation entry from a key, a language code and a text; the value passed as
 * propertyTypeId becomes the TranslationKey, and no argument is validated here.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SystemManagement
{
    public class TranslationFactory : EntityFactoryBase<Translation>, ITranslationFactory
    {
        public Translation Create(string propertyTypeId, string languageCode, string translationText)
        {
            var translation = Create();
            translation.TranslationKey = propertyTypeId;
            translation.LanguageCode = languageCode;
            translation.TranslationText = translationText;
            return translation;
        }
    }
}
