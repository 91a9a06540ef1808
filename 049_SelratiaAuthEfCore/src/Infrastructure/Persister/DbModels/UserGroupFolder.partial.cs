/*
 * Links a user group to a folder id, with an optional integer type, an optional email-notification
 * flag and a navigation back to the group.
 */
using System;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels
{
    public class UserGroupFolder
    {
        public Guid SelratiaUserGroupFolderOid { get; set; }
        public Guid SelratiaUserGroupOid { get; set; }
        public Guid FolderOid { get; set; }
        public int? Type { get; set; }
        public bool? EmailNotification { get; set; }

        public virtual SelratiaUserGroup SelratiaUserGroupO { get; set; } = null!;
    }
}
