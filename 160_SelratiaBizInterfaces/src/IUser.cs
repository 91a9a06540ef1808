/*
 * Declares a user with custom properties: a ColibriUserRow, names, email, language, a partner plus
 * further partners and groups, password handling, and permissions derived from groups and roles.
 */
using System;
using System.Collections.Generic;
using Selratia.Permissions;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IUser : ICustomPropertyContainer, IBO
    {
        ColibriUserDS.ColibriUserRow ColibriUserRow { get; }
        string Name { get; set; }
        string DisplayName { get; set; }
        string Email { get; set; }
        IPartner Partner { get; set; }
        IList<IPartner> AllPartners { get; }
        IList<IPartner> GetGroups(bool excludePartners);
        /// <summary>
        /// There are two add methods and two remove methods for partner and group membership.
        /// GetGroups can leave partners out of the groups it returns.
        /// </summary>
        void AddUserGroupPartner(IPartner partner);
        void AddUserGroup(IPartner partner);
        void RemoveUserGroupPartner(IPartner partner);
        void RemoveUserGroup(IPartner partner);
        IEnumerable<IPartner> AllPartner { get; }
        /// <summary>
        /// ISO 639 two-letter lower-case culture code associated with a language
        /// </summary>
        string Language { get; set; }
        bool MustChangePassword { get; set; }
        void SetAndEncodePassword(string password);
        IEnumerable<Permission> Permissions { get; }
        /// <summary>
        /// Permissions can also be derived from explicit dictionaries that map group and role GUIDs
        /// to strings.
        /// </summary>
        IEnumerable<Permission> GetPermissions(IDictionary<Guid, string> userGroups, IDictionary<Guid, string> userRoles);
        string TypeInfo { get; }
        /// <summary>
        /// The unset state of Name is read and set through IsNameNull and SetNameNull rather than
        /// through the property.
        /// </summary>
        bool IsNameNull { get; }
        void Delete();
        void SetNameNull();
    }
}
