/*
 * A user group with name, email, id, external link and optional integer type and record status. It
 * is the hub of the model: labels, role links, user memberships, ingredient prices and folder
 * links each point back to it through their SelratiaUserGroupOid and a navigation. The constructor
 * starts all five collections as empty sets, so a new group can be filled or walked without null
 * checks.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class SelratiaUserGroup
    {
        public SelratiaUserGroup()
        {
            SelratiaUserGroupLabel = new HashSet<SelratiaUserGroupLabel>();
            SelratiaUserGroupRole = new HashSet<SelratiaUserGroupRole>();
            SelratiaUserGroupUser = new HashSet<SelratiaUserGroupUser>();
            IngredientUserGroupPrice = new HashSet<IngredientUserGroupPrice>();
            UserGroupFolder = new HashSet<UserGroupFolder>();
        }

        public Guid SelratiaUserGroupOid { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Id { get; set; }
        public string? ExternalLink { get; set; }
        public int? Type { get; set; }
        public int? RecordStatus { get; set; }
        public string? ExternalLinkName { get; set; }

        public virtual ICollection<SelratiaUserGroupLabel> SelratiaUserGroupLabel { get; set; }
        public virtual ICollection<SelratiaUserGroupRole> SelratiaUserGroupRole { get; set; }
        public virtual ICollection<SelratiaUserGroupUser> SelratiaUserGroupUser { get; set; }
        public virtual ICollection<IngredientUserGroupPrice> IngredientUserGroupPrice { get; set; }
        public virtual ICollection<UserGroupFolder> UserGroupFolder { get; set; }
    }
}
