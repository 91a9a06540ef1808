/*
 * Join row putting a user in a group; the complete-user lookup follows these rows from the user to
 * each group it belongs to.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class SelratiaUserGroupUser
    {
        public Guid SelratiaUserGroupUserOid { get; set; }
        public Guid SelratiaUserGroupOid { get; set; }
        public Guid SelratiaUserOid { get; set; }

        public virtual SelratiaUserGroup SelratiaUserGroupO { get; set; } = null!;
        public virtual SelratiaUser SelratiaUserO { get; set; } = null!;
    }
}
