/*
 * Creates empty Settings holders of a given SettingsType, keyed either by a settings Oid or by a
 * user id.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISettingsFactory : IEntityFactoryBase<Settings>
{
    Settings CreateEmptySettingsHolder(Guid settingsOid, SettingsType settingsType);
    Settings CreateEmptySettingsHolder(string userId, SettingsType settingsType);
}
