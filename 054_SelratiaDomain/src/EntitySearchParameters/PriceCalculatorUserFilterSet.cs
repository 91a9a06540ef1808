/*
 * Filters price calculator users by string user ids, held in a set that CreateUsersIfNeeded makes
 * on the first add, and forwards constructor ids to FilterSet.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class PriceCalculatorUserFilterSet : FilterSet
    {
        private HashSet<string> users;

        public PriceCalculatorUserFilterSet()
        {
        }

        public PriceCalculatorUserFilterSet(IEnumerable<Guid> oids) : base(oids)
        {
        }

        public PriceCalculatorUserFilterSet(Guid id) : base(id) { }
        
        [ModelPropertyAttribute(PropertyAlias = "Us")]
        public HashSet<string> Users
        {
            get => users;
            set => users = value;
        }

        /// <summary>
        /// A null sequence is ignored. Otherwise ids are added one at a time with ordinal,
        /// case-sensitive matching, so "u1" added twice is kept once.
        /// </summary>
        public void AddUsers(IEnumerable<string> userIds)
        {
            if (userIds == null)
            {
                return;
            }

            CreateUsersIfNeeded();

            foreach (string userId in userIds)
            {
                users.Add(userId);
            }
        }

        public void AddUsers(string userId)
        {
            CreateUsersIfNeeded();
            users.Add(userId);
        }

        private void CreateUsersIfNeeded()
        {
            if (users == null)
            {
                users = new HashSet<string>();
            }
        }
    }
}
