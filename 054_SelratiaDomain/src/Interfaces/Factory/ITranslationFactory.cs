/*
 * Declares how a Translation is built from a key, a language code and the translated text.
 */
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Factory;

public interface ITranslationFactory : IEntityFactoryBase<Translation>
{
    Translation Create(string translationKey, string languageCode, string translationText);
}
