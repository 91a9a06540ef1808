/*
 * Tags a user group with one ColibriUserGroupLabelType value; the group repository filters groups
 * by these labels.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class SelratiaUserGroupLabel
    {
        public Guid Oid { get; set; }
        public Guid SelratiaUserGroupOid { get; set; }
        public ColibriUserGroupLabelType Label { get; set; }

        public virtual SelratiaUserGroup SelratiaUserGroupO { get; set; } = null!;
    }
}
