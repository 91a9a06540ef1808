/*
 * A user row with login name, stored password, display details and optional active and
 * must-change-password flags; group membership runs through SelratiaUserGroupUser join rows, whose
 * set the constructor starts empty.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class SelratiaUser
    {
        public SelratiaUser()
        {
            SelratiaUserGroupUser = new HashSet<SelratiaUserGroupUser>();
        }

        public Guid SelratiaUserOid { get; set; }
        public string? Name { get; set; }
        public string? Password { get; set; }
        public string? DisplayName { get; set; }
        public string? Email { get; set; }
        public string? LanguageCode { get; set; }
        public bool? MustChangePassword { get; set; }
        public bool? IsActive { get; set; }

        public virtual ICollection<SelratiaUserGroupUser> SelratiaUserGroupUser { get; set; }
    }
}
