/*
 * Filters users by user group oid. The set is created on the first add. AddUserGroupOid wraps one
 * oid in an array and forwards to AddUserGroupOids, which merges through UnionWith, so a repeated
 * oid is stored once.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Filter;

namespace Selratia.Domain.EntitySearchParameters 
{
    public class ColibriUserFilterSet : FilterSet
    {
        private HashSet<Guid> userGroupOids;

        [ModelProperty(PropertyAlias = "UsGrOi")]
        public HashSet<Guid> UserGroupOids
        {
            get => userGroupOids;
            set => userGroupOids = value;
        }


        public void AddUserGroupOids(IEnumerable<Guid> newUserGroupOids)
        {
            if (userGroupOids == null)
            {
                userGroupOids = new HashSet<Guid>();
            }
            userGroupOids.UnionWith(newUserGroupOids);
        }

        public void AddUserGroupOid(Guid newUserOid)
        {
            AddUserGroupOids(new[]{newUserOid});
        }
    }
}
