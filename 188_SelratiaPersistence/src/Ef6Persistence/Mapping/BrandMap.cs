/*
 * Tells Entity Framework 6 how Brand is stored in the Brand table of the given schema. It sets
 * which strings are required or length-limited and how properties map to column names, and it
 * makes every Brand belong to one Folder. EF validation also checks these length and required
 * rules when changes are saved, if it is left enabled.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class BrandMap : EntityTypeConfiguration<Brand>
    {
        public BrandMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);
            
            // Properties:
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            // Memo is not marked required, so it may be null, but text longer than 2000 characters
            // fails validation.
            Property(t => t.Memo)
                .HasMaxLength(2000);

            Property(t => t.Creator)
                .IsRequired()
                .HasMaxLength(255);
            Property(t => t.Modifier)
                .IsRequired()
                .HasMaxLength(255);

            // Id is its own string column named ID, separate from the key Oid, which maps to
            // Brand_OID.
            Property(t => t.Id)
                .HasMaxLength(200);

            // Table & Column Mappings
            ToTable("Brand", dbSchema);
            Property(t => t.Oid).HasColumnName("Brand_OID");
            Property(t => t.FolderOid).HasColumnName("Folder_OID");
            // Name was already configured above, and EF merges repeated Property calls, so it
            // keeps its length and required rules and also gets its column name.
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Memo).HasColumnName("Memo");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.Creator).HasColumnName("Creator");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.Modifier).HasColumnName("Modifier");
            Property(t => t.Id).HasColumnName("ID");
            Property(t => t.Status).HasColumnName("Status");

            // Relationships
            HasRequired(t => t.Folder)
                .WithMany(t => t.Brands)
                .HasForeignKey(d => d.FolderOid);

            // Ignore the non-database properties
            Ignore(t => t.TrackingState);
            // These tracking properties stay in memory only and are never read from or written to
            // the table.
            Ignore(t => t.ModifiedProperties);
        }
    }
}
