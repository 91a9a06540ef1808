/*
 * Maps the JobBase entity for Entity Framework 6 onto the Folder table in a schema chosen by the
 * caller, setting column names, length limits, unstored properties and an optional shared-blob
 * link.
 */
using System.Data.Entity.ModelConfiguration;

using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Folder
{
    public class JobBaseMap : EntityTypeConfiguration<JobBase>
    {
        public JobBaseMap(string dbSchema)
        {
            this.ToTable("Folder", dbSchema);
            this.Property(t => t.SharedBlobOid).HasColumnName("SharedBlob_OID");
            this.Property(t => t.QcMethodName).HasMaxLength(255);
            this.Property(t => t.Passed).HasColumnName("Passed");
            this.Property(t => t.SlotOid).HasColumnName("Slot_OID");
            this.Property(t => t.StrategyCode).HasColumnName("StrategyCode");
            this.Property(t => t.MeasurePolicy).HasColumnName("MeasurePolicy");
            // These calls add to the length limit set above on the same property.
            this.Property(t => t.QcMethodName).HasColumnName("QCMethodName");
            this.Property(t => t.ColorPreview).HasColumnName("ColorPreview");
            this.Property(t => t.ColorPreview).HasMaxLength(1000);

            // Ignored properties get no column and are not saved.
            this.Ignore(t => t.LayoutQc);
            this.Ignore(t => t.BlobQcJob);

            // A job may have no shared blob, and one blob can serve many jobs.
            this.HasOptional(t => t.SharedBlob)
                .WithMany(t => t.JobBases)
                .HasForeignKey(d => d.SharedBlobOid);
        }
    }
}
