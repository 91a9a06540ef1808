/*
 * Maps IngredientCalibration to its table in the caller's schema. Each row ties one ingredient
 * from the colorant-set aggregate to one sample from the sample aggregate, and carries a UsageList
 * value. Both relationships are required and use the keys mapped below.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class IngredientCalibrationMap : EntityTypeConfiguration<IngredientCalibration>
    {
        public IngredientCalibrationMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.UsageList)
                .HasMaxLength(255);

            // Table & Column Mappings
            ToTable("IngredientCalibration", dbSchema);
            Property(t => t.Oid).HasColumnName("IngredientCalibration_OID");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.SampleOid).HasColumnName("Sample_OID");
            // UsageList is not marked required, so it is a nullable column of up to 255
            // characters.
            Property(t => t.UsageList).HasColumnName("UsageList");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.Ingredient).WithMany(t => t.IngredientCalibrations).HasForeignKey(d => d.IngredientOid);
            // Sample's collection is named IngredientCalibration, in the singular, and this name
            // must match the property on the Sample type.
            HasRequired(t => t.Sample).WithMany(t => t.IngredientCalibration).HasForeignKey(d => d.SampleOid);

        }
    }
}
