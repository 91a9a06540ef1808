/*
 * Creates user groups, either from explicit values or as a blank instance.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriUserGroupFactory : IEntityFactoryBase<ColibriUserGroup>
    {
        /// <summary>
        /// Only name, eMail and id are required. Both external link fields default to empty
        /// strings, and the group type and record status default to their DEFAULT members.
        /// </summary>
        ColibriUserGroup Create(string name, string eMail, string id, string externalLink = "", string externalLinkName = "", COLIBRIUSERGROUP_TYPE userGroupType = COLIBRIUSERGROUP_TYPE.DEFAULT, RECORD_STATUS recordStatus = RECORD_STATUS.DEFAULT);
        ColibriUserGroup CreateColibriUserGroup();
    }
}
