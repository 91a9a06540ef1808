/*
 * Maps OverwhiteSpectrum to the Spectrum table and ties each one to a required Measurement,
 * filling that measurement's SpectraOverWhite collection.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class OverwhiteSpectrumMap : EntityTypeConfiguration<OverwhiteSpectrum>
    {
        public OverwhiteSpectrumMap(string dbSchema)
        {
            // Gives the foreign key the same column name as Measurement's key,
            // Sample_Spectrum_OID, instead of a convention-derived name.
            Property(t => t.MeasurementOid).HasColumnName("Sample_Spectrum_OID");

            // Table & Column Mappings
            ToTable("Spectrum", dbSchema);

            // Relationships
            HasRequired(t => t.Measurement)
                .WithMany(t => t.SpectraOverWhite)
                .HasForeignKey(x => x.MeasurementOid);
        }
    }
}
