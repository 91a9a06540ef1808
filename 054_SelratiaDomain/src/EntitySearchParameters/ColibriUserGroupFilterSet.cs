/*
 * Filters user groups by group type and by member user oid, and its constructors pass an optional
 * id or id list to FilterSet. The single-value adders wrap their value in an array and forward to
 * the collection adders. Those create their set on first use and merge through UnionWith.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Filter;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColibriUserGroupFilterSet : FilterSet
    {
        private HashSet<int> userGroupTypes;
        private HashSet<Guid> userOids;

        public ColibriUserGroupFilterSet()
        {
        }

        public ColibriUserGroupFilterSet(Guid id) : base(id)
        {
        }

        public ColibriUserGroupFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        [ModelProperty(PropertyAlias = "UsGrTy")]
        public HashSet<int> UserGroupTypes { get => userGroupTypes; set => userGroupTypes = value; }

        [ModelProperty(PropertyAlias = "UsOi")]
        public HashSet<Guid> UserOids { get => userOids; set => userOids = value; }


        public void AddUserOids(IEnumerable<Guid> newUserOids)
        {
            if (userOids == null)
            {
                userOids = new HashSet<Guid>();
            }
            userOids.UnionWith(newUserOids);
        }

        public void AddUserOid(Guid newUserOid)
        {
            AddUserOids(new[] { newUserOid });
        }


        /// <summary>
        /// A null collection returns early without creating the set, so UserGroupTypes stays null
        /// if nothing was added. AddUserOids, by contrast, passes its argument straight to
        /// UnionWith.
        /// </summary>
        public void AddUserGroupTypes(IEnumerable<int> userGroupTypesToAdd)
        {
            if (userGroupTypesToAdd == null)
            {
                return;
            }

            CreateUserGroupTypesIfNeeded();
            userGroupTypes.UnionWith(userGroupTypesToAdd);
        }

        public void AddUserGroupTypes(int userGroupTypesToAdd)
        {
            AddUserGroupTypes(new[] {userGroupTypesToAdd});
        }

        /// <summary>
        /// Lazy creation helper used by the type adders. An existing set, including one assigned
        /// through the property, is kept.
        /// </summary>
        private void CreateUserGroupTypesIfNeeded()
        {
            if (userGroupTypes == null)
            {
                userGroupTypes = new HashSet<int>();
            }
        }
    }
}
