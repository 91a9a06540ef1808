/*
 * Maps ImageRelation to its table in the caller's schema. Each row holds an optional image key
 * plus a ForeignKeyOid and ForeignKeyTable pair, and only the image side is a configured
 * relationship.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ImageRelationMap : EntityTypeConfiguration<ImageRelation>
    {
        public ImageRelationMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.ForeignKeyTable).HasMaxLength(50);

            // Table & Column Mappings
            ToTable("ImageRelation", dbSchema);
            // The key column name must match the table exactly. Unlike the other columns here, it
            // has no underscore before OID.
            Property(t => t.Oid).HasColumnName("ImageRelationOID");
            // The relationship below is optional, so ImageOid may be null, which leaves a relation
            // with no image.
            Property(t => t.ImageOid).HasColumnName("Image_OID");
            // ForeignKeyOid has no relationship in this map, so EF stores it as a plain value and
            // enforces no reference for it.
            Property(t => t.ForeignKeyOid).HasColumnName("Foreign_Key_OID");
            Property(t => t.ForeignKeyTable).HasColumnName("Foreign_Key_Table");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasOptional(t => t.Image).WithMany(t => t.ImageRelations).HasForeignKey(d => d.ImageOid);
        }
    }
}
