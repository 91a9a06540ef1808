/*
 * Creates user entities from name, password, display name, e-mail and language code.
 */
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriUserFactory : IEntityFactoryBase<ColibriUser>
    {
        /// <summary>
        /// mustChangePassword and isActive are nullable, so either flag can be left unset.
        /// </summary>
        ColibriUser Create(string name, string password, string displayName, string eMail, string languageCode, bool? mustChangePassword, bool? isActive);
    }
}
