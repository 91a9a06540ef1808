/*
 * Maps the Image entity to the Image table in the caller's schema. It caps the lengths of the text
 * columns and names every persisted column. No relationship is declared here; ImageRelationMap
 * links images to other rows through its ImageRelations collection.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ImageMap : EntityTypeConfiguration<Image>
    {
        public ImageMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.MimeType).HasMaxLength(50);
            // A length and a column name for the same property are set in separate Property calls.
            // EF merges them into one configuration, so the order of these blocks does not matter.
            Property(t => t.Source).HasMaxLength(500);
            Property(t => t.Remarks).HasMaxLength(2000);
            Property(t => t.Hashkey).HasMaxLength(200);

            // Table & Column Mappings
            ToTable("Image", dbSchema);
            Property(t => t.Oid).HasColumnName("Image_OID");
            // These column names match the property names but are given explicitly. If a property
            // is renamed, it keeps mapping to the existing column.
            Property(t => t.Sequence).HasColumnName("Sequence");
            Property(t => t.MimeType).HasColumnName("MimeType");
            Property(t => t.Width).HasColumnName("Width");
            Property(t => t.Height).HasColumnName("Height");
            Property(t => t.PixelFormat).HasColumnName("PixelFormat");
            Property(t => t.Source).HasColumnName("Source");
            Property(t => t.Data).HasColumnName("Data");
            Property(t => t.Remarks).HasColumnName("Remarks");
            Property(t => t.PreviewX).HasColumnName("PreviewX");
            Property(t => t.PreviewY).HasColumnName("PreviewY");
            Property(t => t.PreviewWidth).HasColumnName("PreviewWidth");
            Property(t => t.PreviewHeight).HasColumnName("PreviewHeight");
            Property(t => t.Hashkey).HasColumnName("Hashkey");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
