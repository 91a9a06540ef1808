/*
 * Maps the ColibriUserGroup entity to its table for Entity Framework 6. It sets the Oid key,
 * length limits on five string properties and explicit column names, and gives the two
 * change-tracking members no column.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColibriUserGroupMap : EntityTypeConfiguration<ColibriUserGroup>
	{
		public ColibriUserGroupMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.Property(t => t.Name)
				.HasMaxLength(255);
			this.Property(t => t.EMail)
				.HasMaxLength(100);
			this.Property(t => t.ID)
				.HasMaxLength(200);
			this.Property(t => t.ExternalLink)
				.HasMaxLength(300);
			this.Property(t => t.ExternalLinkName)
				.HasMaxLength(200);
			// Calling Property again for a member returns the same configuration, so these column
			// names add to the length limits set above rather than replacing them.
			this.ToTable("ColibriUserGroup",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColibriUserGroup_OID");
			this.Property(t => t.Name).HasColumnName("Name");
			this.Property(t => t.EMail).HasColumnName("EMail");
			this.Property(t => t.ID).HasColumnName("ID");
			this.Property(t => t.ExternalLink).HasColumnName("ExternalLink");
			this.Property(t => t.Type).HasColumnName("Type");
			this.Property(t => t.RecordStatus).HasColumnName("RecordStatus");
			this.Property(t => t.ExternalLinkName).HasColumnName("ExternalLinkName");
			// Tracking state stays on the loaded object only; EF gives these members no column.
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
		}
	}
}
