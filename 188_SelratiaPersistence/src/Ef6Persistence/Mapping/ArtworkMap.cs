/*
 * Maps the Artwork entity onto the Artwork table in the given schema, using underscored _OID
 * column names for its key and foreign keys. Each artwork links to one required design and,
 * optionally, one image.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ArtworkMap : EntityTypeConfiguration<Artwork>
    {
        public ArtworkMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name).HasMaxLength(250);

            // IsRequired makes Creator and Modifier non-nullable columns, and EF validation
            // rejects saving an artwork while either one is null.
            Property(t => t.Creator)
                .IsRequired()
                .HasMaxLength(250);

            Property(t => t.Modifier)
                .IsRequired()
                .HasMaxLength(250);

            // Table & Column Mappings
            ToTable("Artwork", dbSchema);
            Property(t => t.Oid).HasColumnName("Artwork_OID");
            Property(t => t.DesignOid).HasColumnName("Design_OID");
            Property(t => t.ImageOid).HasColumnName("Image_OID");
            // Name is configured twice: once above for its length and once here for its column
            // name. EF combines both settings on the same property.
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.ThumbnailWidth).HasColumnName("ThumbnailWidth");
            Property(t => t.ThumbnailHeight).HasColumnName("ThumbnailHeight");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.Creator).HasColumnName("Creator");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.Modifier).HasColumnName("Modifier");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasOptional(t => t.Image)
                .WithMany(t => t.Artworks)
                .HasForeignKey(d => d.ImageOid);

            // Design is required, so DesignOid must point at an existing design, whereas the image
            // link above is optional and ImageOid may be null.
            HasRequired(t => t.Design)
                .WithMany(t => t.Artworks)
                .HasForeignKey(d => d.DesignOid);
        }
    }
}
