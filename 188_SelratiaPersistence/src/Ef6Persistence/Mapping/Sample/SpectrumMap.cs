/*
 * Maps Spectrum entities onto the Spectrum table of the given schema, storing sequence, angles, X
 * and Y data, label and info for each row. Each spectrum may optionally point to one
 * SpectrumCondition, whose Spectra collection lists it.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
  public  class SpectrumMap : EntityTypeConfiguration<Spectrum>
    {
        public SpectrumMap(string dbSchema)
        {
            //Primary Key
            this.HasKey(t => t.Oid);

            //Table & Column Mappings
            this.ToTable("Spectrum",dbSchema);
            this.Property(t => t.Oid).HasColumnName("Spectrum_OID");
            this.Property(t => t.Sequence).HasColumnName("Sequence");
            this.Property(t => t.IlluminationAngle).HasColumnName("IlluminationAngle");
            this.Property(t => t.DetectionAngle).HasColumnName("DetectionAngle");
            this.Property(t => t.XData).HasColumnName("XData");
            this.Property(t => t.YData).HasColumnName("YData");
            this.Property(t => t.Label).HasColumnName("Label");
            this.Property(t => t.Info).HasColumnName("Info");
            this.Property(t => t.InstrumentCorrection).HasColumnName("InstrumentCorrection");
            // The foreign key column has the same name as the key column of the SpectrumConditions
            // table.
            this.Property(t => t.SpectrumConditionsOid).HasColumnName("SpectrumConditions_OID");
            this.Ignore(t=>t.TrackingState);
            this.Ignore(t=>t.ModifiedProperties);

            //Relationship
            this.HasOptional(t => t.SpectrumCondition).WithMany(t => t.Spectra).HasForeignKey(t => t.SpectrumConditionsOid);

        }

    }
}
