/*
 * Links a user group to a folder by key, with a nullable type code and email notification flag;
 * only the folder side has an object reference.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class UserGroupFolder
    {
        public Guid SelratiaUserGroupFolderOid { get; set; }

        public Guid SelratiaUserGroupOid { get; set; }

        public Guid FolderOid { get; set; }

        public int? Type { get; set; }

        public bool? EmailNotification { get; set; }

        
        /* Virtual */
        
        
        public virtual Folder FolderO { get; set; }
    
    }
}
