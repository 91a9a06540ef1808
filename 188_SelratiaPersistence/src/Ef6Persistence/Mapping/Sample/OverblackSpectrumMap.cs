/*
 * Maps OverblackSpectrum to the Spectrum table as an optional companion of an OverwhiteSpectrum.
 * In this one-to-zero-or-one link, EF6 uses the dependent's key as its foreign key.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class OverblackSpectrumMap : EntityTypeConfiguration<OverblackSpectrum>
    {
        public OverblackSpectrumMap(string dbSchema)
        {
            // Table & Column Mappings
            ToTable("Spectrum", dbSchema);

            // Relationships
            HasRequired(t => t.OverwhiteSpectrum).WithOptional(t => t.OverblackSpectrum);
        }
    }
}
