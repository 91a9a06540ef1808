/*
 * Maps the Brand_Sample link table for Entity Framework 6. Each row is paired with one Brand and
 * one Sample through required one-to-many relationships, exposed as BrandSample collections on
 * both sides.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Brand_SampleMap : EntityTypeConfiguration<Brand_Sample>
    {
        public Brand_SampleMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Brand_Sample", dbSchema);
            Property(t => t.Oid).HasColumnName("Brand_Sample_OID");
            Property(t => t.BrandOid).HasColumnName("Brand_OID");
            Property(t => t.SampleOid).HasColumnName("Sample_OID");

            // Relationships
            HasRequired(t => t.Brand)
                .WithMany(t => t.BrandSample)
                .HasForeignKey(d => d.BrandOid);
            // Like the Brand link, this link is required, so SampleOid acts as a non-nullable
            // foreign key.
            HasRequired(t => t.Sample)
                .WithMany(t => t.BrandSample)
                .HasForeignKey(d => d.SampleOid);
            // Tracking properties are ignored so they live only in memory.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
