/*
 * Maps ColibriCollectionItem to its table in the given schema and ties each item to exactly one
 * ColibriCollection through ColibriCollectionOid, which the collection side exposes as
 * ColibriCollectionItems.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Collection;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    internal class ColibriCollectionItemMap : EntityTypeConfiguration<ColibriCollectionItem>
    {
        public ColibriCollectionItemMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("ColibriCollectionItem", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.ColorPreview).HasColumnName("ColorPreview");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.ItemOid).HasColumnName("ItemOid");
            this.Property(t => t.ColibriCollectionOid).HasColumnName("ColibriCollectionOid");
            this.Property(t => t.ItemType).HasColumnName("ItemType");
            this.Property(t => t.Path).HasColumnName("Path");
            this.Property(t => t.Info).HasColumnName("Info");

            // Relationships
            this.HasRequired(t => t.ColibriCollection)
                .WithMany(t => t.ColibriCollectionItems)
                .HasForeignKey(d => d.ColibriCollectionOid);

            // SelratiaCollectionItemType is not stored; only the ItemType column is persisted, so
            // any value it exposes must come from that.
            this.Ignore(t => t.SelratiaCollectionItemType);

        }
    }
}
