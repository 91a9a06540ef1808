/*
 * Configures how Entity Framework 6 stores the Design entity, all inside the constructor. It sets
 * the key and the length limits and required flags on the text fields, and places the table in the
 * schema passed in. It then gives each mapped property an explicit column name, keeps two
 * properties out of the model, and links each Design to one required Brand through BrandOid.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class DesignMap : EntityTypeConfiguration<Design>
    {
        public DesignMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Properties
            this.Property(t => t.Name)
                .HasMaxLength(250);

            this.Property(t => t.Memo)
                .HasMaxLength(2000);

            this.Property(t => t.Creator)
                .IsRequired()
                .HasMaxLength(250);

            this.Property(t => t.Modifier)
                .IsRequired()
                .HasMaxLength(250);

            // Table & Column Mappings
            this.ToTable("Design", dbSchema);
            // The key chosen above is stored in Design_OID, not in a column called Oid.
            this.Property(t => t.Oid).HasColumnName("Design_OID");
            this.Property(t => t.BrandOid).HasColumnName("Brand_OID");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Memo).HasColumnName("Memo");
            this.Property(t => t.State).HasColumnName("State");
            this.Property(t => t.CreationDate).HasColumnName("CreationDate");
            this.Property(t => t.Creator).HasColumnName("Creator");
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            this.Property(t => t.Modifier).HasColumnName("Modifier");
            this.Property(t => t.JobFolderOid).HasColumnName("JobFolder_OID");

            // TrackingState and ModifiedProperties get no columns, so EF never reads or writes
            // them.
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasRequired(t => t.Brand)
                .WithMany(t => t.Designs)
                .HasForeignKey(d => d.BrandOid);
        }
    }
}
