/*
 * Maps the Artwork_Sample link table for Entity Framework 6, so each row ties one Artwork to one
 * Sample and both sides expose their links through an ArtworkSample collection.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Artwork_SampleMap : EntityTypeConfiguration<Artwork_Sample>
    {
        public Artwork_SampleMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Artwork_Sample", dbSchema);
            Property(t => t.Oid).HasColumnName("Artwork_Sample_OID");
            Property(t => t.ArtworkOid).HasColumnName("Artwork_OID");
            Property(t => t.SampleOid).HasColumnName("Sample_OID");

            // Relationships
            HasRequired(t => t.Artwork)
                .WithMany(t => t.ArtworkSample)
                .HasForeignKey(d => d.ArtworkOid);
            // Both links are required, so EF treats ArtworkOid and SampleOid as non-nullable
            // foreign keys.
            HasRequired(t => t.Sample)
                .WithMany(t => t.ArtworkSample)
                .HasForeignKey(d => d.SampleOid);
            // TrackingState and ModifiedProperties are excluded so EF does not look for matching
            // columns.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
