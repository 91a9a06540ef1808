/*
 * Configures how MeasurementExt is stored in Sample_Spectrum_Ext. It sets the key and one column
 * per measured appearance value, keeps two properties out of the model, and links each row
 * one-to-zero-or-one to a Measurement. The schema name comes from the constructor argument, so the
 * caller decides where the table lives.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class MeasurementExtMap : EntityTypeConfiguration<MeasurementExt>
    {
        public MeasurementExtMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Sample_Spectrum_Ext", dbSchema);
            // The key column has the same name as Measurement's key column. This is because the
            // required-to-optional link below makes this key also serve as the foreign key to
            // Sample_Spectrum, so each extension row shares its measurement's key value.
            Property(t => t.Oid).HasColumnName("Sample_Spectrum_OID");
            Property(t => t.Graininess).HasColumnName("Graininess");
            Property(t => t.Coarseness).HasColumnName("Coarseness");
            Property(t => t.DiffuseCoarseness).HasColumnName("DiffuseCoarseness");
            Property(t => t.Flop).HasColumnName("Flop");
            Property(t => t.SparkleGrade15).HasColumnName("SparkleGrade15");
            Property(t => t.SparkleGrade45).HasColumnName("SparkleGrade45");
            Property(t => t.SparkleGrade75).HasColumnName("SparkleGrade75");
            Property(t => t.SparkleArea15).HasColumnName("SparkleArea15");
            Property(t => t.SparkleArea45).HasColumnName("SparkleArea45");
            Property(t => t.SparkleArea75).HasColumnName("SparkleArea75");
            Property(t => t.SparkleInt15).HasColumnName("SparkleInt15");
            Property(t => t.SparkleInt45).HasColumnName("SparkleInt45");
            Property(t => t.SparkleInt75).HasColumnName("SparkleInt75");
            Property(t => t.LORVENEX15).HasColumnName("LORVENEX15");
            Property(t => t.LORVENEX45).HasColumnName("LORVENEX45");
            Property(t => t.LORVENEX75).HasColumnName("LORVENEX75");
            Property(t => t.Glint25).HasColumnName("Glint25");
            Property(t => t.Glint45).HasColumnName("Glint45");
            Property(t => t.Glint75).HasColumnName("Glint75");
            Property(t => t.Gloss).HasColumnName("Gloss");
            Property(t => t.BrillianceIndex).HasColumnName("BrillianceIndex");

            // Ignored properties get no column, so EF never saves or loads them.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Each MeasurementExt must have a Measurement, but a Measurement may have no
            // extension. Cascade delete removes the extension row when its Measurement is deleted.
            HasRequired(t => t.Measurement).WithOptional(t => t.MeasurementExt).WillCascadeOnDelete(true);
        }
    }
}
