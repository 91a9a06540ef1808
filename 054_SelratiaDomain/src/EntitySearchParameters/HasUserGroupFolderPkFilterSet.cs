/*
 * Adds a lazily created set of user-group keys to the folder-key filter, and is the base the
 * folder, job and patches-chart filters build on. All three AddUserGroups overloads go through
 * CreateUserGroupsIfNeeded first, so the set stays null until something is added or the property
 * is assigned.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class HasUserGroupFolderPkFilterSet : FolderPkFilterSet
    {
        private HashSet<Guid> userGroups;

        public HasUserGroupFolderPkFilterSet()
        {
        }

        public HasUserGroupFolderPkFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        public HasUserGroupFolderPkFilterSet(Guid id) : base(id)
        {
        }

        [ModelPropertyAttribute(PropertyAlias = "UsGr")]
        public HashSet<Guid> UserGroups
        {
            get => userGroups;
            set => userGroups = value;
        }

        /// <summary>
        /// A null sequence is ignored. Otherwise keys are added one by one, so adding {g1, g2} and
        /// then {g2, g3} leaves {g1, g2, g3}.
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
        /// Chosen over the IEnumerable overload whenever the argument is typed as HashSet,
        /// including a bare null literal, and null is likewise ignored.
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
