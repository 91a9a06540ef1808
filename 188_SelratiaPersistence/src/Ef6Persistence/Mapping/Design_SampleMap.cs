/*
 * Maps the Design_Sample entity, which links one Design to one Sample, to the Design_Sample table
 * in the given schema. It has its own key column and two required foreign keys.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    /// <summary>
    /// Entity Framework Mapping of the Design_Sample class
    /// </summary>
    public class Design_SampleMap : EntityTypeConfiguration<Design_Sample>
    {
        public Design_SampleMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("Design_Sample", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Design_Sample_OID");
            this.Property(t => t.DesignOid).HasColumnName("Design_OID");
            this.Property(t => t.SampleOid).HasColumnName("Sample_OID");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasRequired(t => t.Design)
                .WithMany(t => t.Design_Sample)
                .HasForeignKey(d => d.DesignOid);
            // Neither link here turns off cascade delete, unlike the Folder link in Design_JobMap,
            // so EF's default for required relationships applies to both the Design and the Sample
            // side.
            this.HasRequired(t => t.Sample)
                .WithMany(t => t.DesignSample)
                .HasForeignKey(d => d.SampleOid);
        }
    }
}
