/*
 * Maps ColibriCollectionProductTemplate as a link row that joins one ColibriCollection to one
 * ProductTemplate, each through a required foreign key held in an underscore-named column.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Collection;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    internal class ColibriCollectionProductTemplateMap : EntityTypeConfiguration<ColibriCollectionProductTemplate>
    {
        public ColibriCollectionProductTemplateMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("ColibriCollectionProductTemplate", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.ColibriCollectionOid).HasColumnName("ColibriCollection_Oid");
            this.Property(t => t.ProductTemplateOid).HasColumnName("ProductTemplate_Oid");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
            // Both relationships are required, so every link row needs a ProductTemplateOid and a
            // ColibriCollectionOid, and each side reaches its links through its own
            // ColibriCollectionProductTemplate collection; the key is Oid alone, so this mapping
            // puts no uniqueness rule on the pair.
            this.HasRequired(t => t.ProductTemplate)
                .WithMany(t => t.ColibriCollectionProductTemplate)
                .HasForeignKey(d => d.ProductTemplateOid);
            this.HasRequired(t => t.ColibriCollection)
                .WithMany(t => t.ColibriCollectionProductTemplate)
                .HasForeignKey(d => d.ColibriCollectionOid);

        }
    }
}
