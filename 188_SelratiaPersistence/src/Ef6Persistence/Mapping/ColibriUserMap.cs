/*
 * Maps the ColibriUser entity to its table for Entity Framework 6. It gives the entity an Oid key,
 * length limits on five string columns and an explicit name for every mapped column, and keeps the
 * change-tracking members out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColibriUserMap : EntityTypeConfiguration<ColibriUser>
	{
		public ColibriUserMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.Property(t => t.Name)
				.HasMaxLength(255);
			// The 50-character limit applies to whatever value is stored in Password, so any
			// encoded form of it must fit.
			this.Property(t => t.Password)
				.HasMaxLength(50);
			this.Property(t => t.DisplayName)
				.HasMaxLength(255);
			this.Property(t => t.EMail)
				.HasMaxLength(100);
			this.Property(t => t.LanguageCode)
				.HasMaxLength(10);
			this.ToTable("ColibriUser",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColibriUser_OID");
			this.Property(t => t.Name).HasColumnName("Name");
			this.Property(t => t.Password).HasColumnName("Password");
			this.Property(t => t.DisplayName).HasColumnName("DisplayName");
			this.Property(t => t.EMail).HasColumnName("EMail");
			this.Property(t => t.LanguageCode).HasColumnName("LanguageCode");
			this.Property(t => t.MustChangePassword).HasColumnName("MustChangePassword");
			this.Property(t => t.IsActive).HasColumnName("IsActive");
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
		}
	}
}
