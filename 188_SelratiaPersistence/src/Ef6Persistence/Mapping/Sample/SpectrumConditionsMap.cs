/*
 * Maps SpectrumCondition entities onto the SpectrumConditions table of the given schema, with one
 * row for each set of measurement settings that spectra can refer to. The key column is
 * SpectrumConditions_OID, which is the same name Spectrum rows use for their foreign key. This map
 * configures no relationship, because the link is declared from the Spectrum side, where Spectra
 * is the collection on this entity.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{

    public class SpectrumConditionsMap : EntityTypeConfiguration<SpectrumCondition>
    {
        public SpectrumConditionsMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("SpectrumConditions", dbSchema);
            // Only the key is renamed here, and every other property maps to a column with the
            // same name.
            Property(t => t.Oid).HasColumnName("SpectrumConditions_OID");
            Property(t => t.Mode).HasColumnName("Mode");
            Property(t => t.Geometry).HasColumnName("Geometry");
            Property(t => t.Specular).HasColumnName("Specular");
            Property(t => t.FirstValue).HasColumnName("FirstValue");
            Property(t => t.Step).HasColumnName("Step");
            Property(t => t.ValuesCount).HasColumnName("ValuesCount");
            Property(t => t.XUnit).HasColumnName("XUnit");
            Property(t => t.YUnit).HasColumnName("YUnit");
            Property(t => t.Origin).HasColumnName("Origin");
            Property(t => t.InstrumentSupplier).HasColumnName("InstrumentSupplier");
            Property(t => t.InstrumentType).HasColumnName("InstrumentType");
            Property(t => t.InstrumentSerialNumber).HasColumnName("InstrumentSerialNumber");
            Property(t => t.OriginInfo).HasColumnName("OriginInfo");
            Property(t => t.Aperture).HasColumnName("Aperture");
            Property(t => t.CutOff).HasColumnName("CutOff");
            Property(t => t.BandpassCorrectedState).HasColumnName("BandpassCorrectedState");
            // These change-tracking properties are kept in memory only and never get a column.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
