/*
 * Maps Measurement to Sample_Spectrum in the caller's schema. It pairs each property with a
 * column, keeps two properties out of the model, and ties each measurement to its owning Sample
 * through Sample_OID.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class MeasurementMap : EntityTypeConfiguration<Measurement>
    {
        public MeasurementMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Sample_Spectrum", dbSchema);
            // Sample_Spectrum_OID is reused as the key of Sample_Spectrum_Ext and as the foreign
            // key column in Spectrum, so those maps point back at this key.
            Property(t => t.Oid).HasColumnName("Sample_Spectrum_OID");
            // SampleOid is the foreign key of the required Sample relationship at the end, so a
            // measurement cannot be saved without a Sample_OID.
            Property(t => t.SampleOid).HasColumnName("Sample_OID");
            Property(t => t.SpectrumOid).HasColumnName("Spectrum_OID");
            Property(t => t.Sequence).HasColumnName("Sequence");
            Property(t => t.Text).HasColumnName("Text");
            Property(t => t.MeasurementId).HasColumnName("MeasurementID");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.ColibriUser).HasColumnName("ColibriUser");
            Property(t => t.SurfaceTemperature).HasColumnName("SurfaceTemperature");
            Property(t => t.UnitTemperature).HasColumnName("UnitTemperature");
            Property(t => t.Humidity).HasColumnName("Humidity");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.Sample)
                .WithMany(t => t.Measurements)
                .HasForeignKey(d => d.SampleOid);
        }
    }
}
