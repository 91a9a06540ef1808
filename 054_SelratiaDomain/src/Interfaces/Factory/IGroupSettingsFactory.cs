/*
 * Declares how GroupSettings are built: empty for a user id, or from four Guids for folder access,
 * cost, tinting cost and tint strength groups.
 */
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IGroupSettingsFactory : IEntityFactoryBase<GroupSettings>
    {
        GroupSettings CreateEmptyGroupSettings(string userId);
        GroupSettings CreateGroupSettings(Guid folderAccessGroupOid, Guid costGroupOid, Guid tintingCostGroupOid, Guid tintStrengthGroupOid);
    }
}
