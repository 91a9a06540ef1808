/*
 * Creates ColibriUserGroup entities, either bare or with the name, e-mail, ID and external link
 * fields copied from the arguments.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.UserAggregate
{
    public class ColibriUserGroupFactory : EntityFactoryBase<ColibriUserGroup>, IColibriUserGroupFactory
    {
        /// <summary>
        /// externalLink and externalLinkName default to empty strings, so a call that gives only
        /// name, eMail and id stores an empty string rather than null in both.
        /// </summary>
        public ColibriUserGroup Create(
            string name,
            string eMail,
            string id,
            string externalLink = "",
            string externalLinkName = "",
            COLIBRIUSERGROUP_TYPE userGroupType = COLIBRIUSERGROUP_TYPE.DEFAULT,
            RECORD_STATUS recordStatus = RECORD_STATUS.DEFAULT)
        {
            var userGroup = Create();
            userGroup.Name = name;
            userGroup.EMail = eMail;
            userGroup.ID = id;
            userGroup.ExternalLink = externalLink;
            userGroup.ExternalLinkName = externalLinkName;
            return userGroup;
        }

        public ColibriUserGroup CreateColibriUserGroup()
        {
            return Create();
        }
    }
}
