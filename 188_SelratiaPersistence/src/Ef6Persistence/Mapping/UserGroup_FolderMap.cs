/*
 * Maps the link between a user group and a folder to the UserGroup_Folder table. The row has its
 * own Oid key rather than one built from the two foreign keys, so the key alone does not make a
 * group–folder pair unique.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class UserGroup_FolderMap: EntityTypeConfiguration<UserGroup_Folder>
    {
        public UserGroup_FolderMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("UserGroup_Folder", dbSchema);
            this.Property(t => t.Oid).HasColumnName("SelratiaUserGroup_Folder_OID");
            // The ColibriUserGroupOid property is stored in a column named SelratiaUserGroup_OID.
            this.Property(t => t.ColibriUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            this.Property(t => t.FolderOid).HasColumnName("Folder_OID");
            this.Property(t => t.Type).HasColumnName("Type");
            this.Property(t => t.EMailNotification).HasColumnName("EMailNotification");

            this.Ignore((t) => t.TrackingState);
            this.Ignore((t) => t.ModifiedProperties);

            // Both links are required, so both foreign keys are non-nullable and every row must
            // reference a group and a folder.
            this.HasRequired(t => t.ColibriUserGroup).WithMany(t => t.UserGroup_Folder).HasForeignKey(d => d.ColibriUserGroupOid);
            this.HasRequired(t => t.Folder).WithMany(t => t.UserGroupFolder).HasForeignKey(d => d.FolderOid);
        }
    }
}
