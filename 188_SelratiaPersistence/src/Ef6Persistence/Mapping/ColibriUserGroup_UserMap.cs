/*
 * Maps ColibriUserGroup_User, the link between one user and one user group, to its table with a
 * surrogate Oid key and two foreign-key columns.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColibriUserGroup_UserMap : EntityTypeConfiguration<ColibriUserGroup_User>
	{
		public ColibriUserGroup_UserMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.ToTable("ColibriUserGroup_User",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColibriUserGroup_User_OID");
			this.Property(t => t.ColibriUserGroupOid).HasColumnName("ColibriUserGroup_OID");
			this.Property(t => t.ColibriUserOid).HasColumnName("ColibriUser_OID");
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
			// Both relations are required, so a link row needs both a user and a group;
			// ColibriUserGroupUser and ColibriUserGroup_User list the links from each side.
			this.HasRequired(t => t.ColibriUser)
				.WithMany(t => t.ColibriUserGroupUser)
				.HasForeignKey(d => d.ColibriUserOid);
			this.HasRequired(t => t.ColibriUserGroup)
				.WithMany(t => t.ColibriUserGroup_User)
				.HasForeignKey(d => d.ColibriUserGroupOid);
		}
	}
}
