/*
 * Maps ColibriUserGroupLabel to its table in the given schema, storing one label text per row tied
 * to a single ColibriUserGroup.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ColibriUserGroupLabelMap : EntityTypeConfiguration<ColibriUserGroupLabel>
    {
        public ColibriUserGroupLabelMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("ColibriUserGroupLabel", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.ColibriUserGroupOid).HasColumnName("ColibriUserGroupOid");
            this.Property(t => t.Label).HasColumnName("Label");

            // Relationships
            this.HasRequired(t => t.ColibriUserGroup)
                .WithMany(t => t.ColibriUserGroupLabel)
                .HasForeignKey(d => d.ColibriUserGroupOid);

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

        }
    }
}
