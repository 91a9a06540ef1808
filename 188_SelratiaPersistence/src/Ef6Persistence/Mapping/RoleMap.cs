/*
 * Maps roles and their role-to-permission link rows onto tables in a schema passed to each
 * constructor, using Entity Framework 6 fluent configuration. Both maps rename Oid keys to
 * table-specific columns and leave the change-tracking properties out of the table. The link map
 * ties rows to a role through RoleOid.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class RoleMap : EntityTypeConfiguration<Role>
    {
        public RoleMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            // Description gets no length limit here.
            this.Property(t => t.Name).HasMaxLength(255);

            this.ToTable("Role", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Role_OID");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Description).HasColumnName("Description");

            // TrackingState and ModifiedProperties get no columns.
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
        }
    }

    public class Role_PermissionMap : EntityTypeConfiguration<Role_Permission>
    {
        public Role_PermissionMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);

            this.ToTable("Role_Permission", dbSchema);


            this.Property(t => t.Oid).HasColumnName("Role_Permission_OID");
            this.Property(t => t.RoleOid).HasColumnName("Role_OID");
            this.Property(t => t.PermissionOid).HasColumnName("Permission_OID");


            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);


            // A link row needs a Role, found through the Role_OID column. Role.RolePermission
            // gives the matching rows from the role side.
            this.HasRequired(t => t.Role).WithMany(t => t.RolePermission).HasForeignKey(d => d.RoleOid);
        }
    }
}
