/*
 * Filters price calculator user groups by Guid keys. Its three AddUserGroups overloads each call
 * CreateUserGroupsIfNeeded before adding, so the set is made on the first add and repeats
 * collapse.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class PriceCalculatorUserGroupFilterSet : FilterSet
    {
        private HashSet<Guid> userGroups;

        public PriceCalculatorUserGroupFilterSet()
        {
        }

        public PriceCalculatorUserGroupFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        public PriceCalculatorUserGroupFilterSet(Guid id) : base(id) { }
        
        [ModelPropertyAttribute(PropertyAlias = "UsGr")]
        public HashSet<Guid> UserGroups
        {
            get => userGroups;
            set => userGroups = value;
        }

        /// <summary>
        /// A null sequence is ignored. Otherwise keys go in one by one, so adding {g1, g2} and then
        /// {g2, g3} leaves {g1, g2, g3}.
        /// </summary>
        public void AddUserGroups(IEnumerable<Guid> userGroupOids)
        {
            if (userGroupOids == null)
            {
                return;
            }

            CreateUserGroupsIfNeeded();

            foreach (var userGroupOid in userGroupOids)
            {
                userGroups.Add(userGroupOid);
            }
        }
        
        /// <summary>
        /// Chosen over the IEnumerable overload for HashSet-typed arguments and for a bare null.
        /// Null is ignored; otherwise UnionWith merges the keys in.
        /// </summary>
        public void AddUserGroups(HashSet<Guid> userGroupOids)
        {
            if (userGroupOids == null)
            {
                return;
            }

            CreateUserGroupsIfNeeded();
            
            userGroups.UnionWith(userGroupOids);
        }

        public void AddUserGroups(Guid userGroupOid)
        {
            CreateUserGroupsIfNeeded();
            userGroups.Add(userGroupOid);
        }

        private void CreateUserGroupsIfNeeded()
        {
            if (userGroups == null)
            {
                userGroups = new HashSet<Guid>();
            }
        }
    }
}
