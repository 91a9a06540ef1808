/*
 * Stores AbstractSample rows in the Sample table of the given schema, keyed by Oid and configured
 * through Entity Framework 6. Length rules come first, then column names, then the members that
 * are left out, then two optional links. Rules given in separate calls for the same property add
 * up, so splitting them across the blocks works the same as chaining them.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class AbstractSampleMap: EntityTypeConfiguration<AbstractSample>
    {
        public AbstractSampleMap(string dbSchema)
        {
            // Only Name is required, so it becomes a non-null column. The other strings here only
            // get length caps and stay nullable.
            this.Property(t => t.Name).IsRequired().HasMaxLength(255);
            this.Property(t => t.Memo).HasMaxLength(2000);
            this.Property(t => t.MyId).HasMaxLength(200);
            this.Property(t => t.ColorPreview).HasMaxLength(500);
            this.Property(t => t.SampleCode).HasMaxLength(1000);

            this.ToTable("Sample", dbSchema).HasKey<System.Guid>(t => t.Oid);
            this.Property(t => t.Oid).HasColumnName("Sample_OID");
            this.Property(t => t.SampleType).HasColumnName("SampleType");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Memo).HasColumnName("Memo");
            // These single-letter members use column names that match their property names
            // exactly.
            this.Property(t => t.L).HasColumnName("L");
            this.Property(t => t.a).HasColumnName("a");
            this.Property(t => t.b).HasColumnName("b");
            this.Property(t => t.C).HasColumnName("C");
            this.Property(t => t.h).HasColumnName("h");
            this.Property(t => t.Contrast).HasColumnName("Contrast");
            this.Property(t => t.CreationDate).HasColumnName("CreationDate");
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");

            this.Property(t => t.Status).HasColumnName("Status");
            this.Property(t => t.MyId).HasColumnName("ID");
            this.Property(t => t.ColorPreview).HasColumnName("ColorPreview");
            this.Property(t => t.SampleCode).HasColumnName("SampleCode");
            this.Property(t => t.GroupingSampleOid).HasColumnName("Grouping_Sample_OID");
            this.Property(t => t.SharedBlobOid).HasColumnName("SharedBlob_OID");

            // Ignored members get no column, so queries and saves never read or write them.
            this.Ignore((t) => t.TrackingState);
            this.Ignore((t) => t.ModifiedProperties);

            // Both links are optional, so Grouping_Sample_OID and SharedBlob_OID are nullable.
            // SamplesOfGrouping lists every sample whose Grouping_Sample_OID points at a given
            // sample.
            this.HasOptional(t => t.GroupingSample).WithMany(t => t.SamplesOfGrouping).HasForeignKey(d => d.GroupingSampleOid);
            this.HasOptional(t => t.SharedBlob).WithMany(t => t.AbstractSamples).HasForeignKey(d => d.SharedBlobOid);
        }
    }
}
