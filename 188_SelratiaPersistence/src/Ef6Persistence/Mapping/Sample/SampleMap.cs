/*
 * Maps the Sample aggregate root to the Sample table in the caller's schema. It gives one column
 * per stored property, two optional links, and a set of properties kept out of persistence.
 * Formulation parameters have both a blob column and an optional reference to a shared blob
 * record.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Constants;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class SampleMap : EntityTypeConfiguration<Domain.DbEntities.SampleAggregate.Sample>
    {
        public SampleMap(string dbSchema)
        {
            // Table & Column Mappings
            ToTable("Sample", dbSchema);
            Property(t => t.Thickness).HasColumnName("Thickness");
            Property(t => t.Viscosity).HasColumnName("Viscosity");
            Property(t => t.Topcoat).HasColumnName("Topcoat");
            Property(t => t.Titer).HasColumnName("Titer");
            Property(t => t.Contact).HasColumnName("Contact");
            Property(t => t.SelectedCalibration).HasColumnName("SelectedCalibration");
            Property(t => t.BatchAmount).HasColumnName("BatchAmount");
            Property(t => t.Metallic).HasColumnName("Metallic");
            Property(t => t.Concentration).HasColumnName("Concentration");
            Property(t => t.RenderCorrection).HasColumnName("RenderCorrection");
            Property(t => t.FormulationType).HasColumnName("FormulationType");
            Property(t => t.ColorimetrySampleType).HasColumnName("ColorimetrySampleType");
            Property(t => t.ManuallyChanged).HasColumnName("ManuallyChanged");
            Property(t => t.SamplingAmount).HasColumnName("SamplingAmount");
            // The column named FormulationParameters is filled from FormulationParametersBlob. The
            // FormulationParameters property itself is ignored below, so only the blob form
            // reaches the database.
            Property(t => t.FormulationParametersBlob).HasColumnName("FormulationParameters");
            // Backing_Sample_OID is the nullable foreign key behind the optional Substrate link
            // below. Samples pointing at a substrate appear in its Standards collection.
            Property(t => t.SubstrateOid).HasColumnName("Backing_Sample_OID");
            Property(t => t.FormulationParametersOid).HasColumnName("FormulationParametersOid");

            // relationships

            HasOptional(s => s.Substrate).WithMany(t => t.Standards).HasForeignKey(d => d.SubstrateOid);
            // Optional link to a shared blob record. Samples that reference the same record appear
            // in its FormulationParametersSamples collection.
            HasOptional(t => t.SharedBlobFormulationParameters).WithMany(t => t.FormulationParametersSamples)
                .HasForeignKey(x => x.FormulationParametersOid);

            // These properties get no columns, so EF neither saves nor loads their values.
            Ignore(t => t.FormulationParameters);
            Ignore(t => t.RecipeInfo);
            Ignore(t => t.SeWarning);
            Ignore(t => t.TransientInkFilmThickness);
            Ignore(t => t.MaxBatchAmount);
        }
    }
}
