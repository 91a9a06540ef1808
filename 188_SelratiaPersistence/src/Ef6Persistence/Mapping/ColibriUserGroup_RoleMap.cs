/*
 * Maps the ColibriUserGroup_Role link entity, which joins one user group to one role, to its own
 * table keyed by a surrogate Oid rather than by the pair of foreign keys.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColibriUserGroup_RoleMap : EntityTypeConfiguration<ColibriUserGroup_Role>
	{
		public ColibriUserGroup_RoleMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.ToTable("ColibriUserGroup_Role",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColibriUserGroup_Role_OID");
			this.Property(t => t.ColibriUserGroupOid).HasColumnName("ColibriUserGroup_OID");
			this.Property(t => t.RoleOid).HasColumnName("Role_OID");
			// Both relations are required, so the ColibriUserGroup_OID and Role_OID columns cannot
			// be null; WithMany names each side's collection of links.
			this.HasRequired(t => t.ColibriUserGroup)
				.WithMany(t => t.ColibriUserGroup_Role)
				.HasForeignKey(d => d.ColibriUserGroupOid);
			this.HasRequired(t => t.Role)
				.WithMany(t => t.ColibriUserGroupRole)
				.HasForeignKey(d => d.RoleOid);
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
		}
	}
}
