/*
 * Maps SolidRecipe entities onto the SolidRecipe table of the given schema, with one ingredient
 * entry of a sample per row. Most properties keep their own name as the column name, a few map to
 * underscore-named columns, and a block of properties is excluded so it never reaches the
 * database. Each row must belong to one Sample through Sample_OID, and that sample's SolidRecipes
 * collection holds its rows.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    // ReSharper disable once InconsistentNaming
    public class SolidRecipeMap : EntityTypeConfiguration<SolidRecipe>
    {
        public SolidRecipeMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("SolidRecipe", dbSchema);

            // Oid, SampleOid, IngredientOid, IngredientType, FormulationConcentration1 and
            // IngredientColorGroup have column names that differ from their property names, so
            // these HasColumnName calls are what keep reads and writes on the right columns.
            Property(t => t.Oid).HasColumnName("SolidRecipe_OID");
            Property(t => t.SampleOid).HasColumnName("Sample_OID");
            Property(t => t.Sequence).HasColumnName("Sequence");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.IngredientType).HasColumnName("Ingredient_Type");
            Property(t => t.IngredientName).HasColumnName("IngredientName");
            Property(t => t.Concentration).HasColumnName("Concentration");
            Property(t => t.FormulationConcentration).HasColumnName("FormulationConcentration");
            // FormulationConcentration1 maps to FormulationConcentration_1, which is a separate
            // column from the FormulationConcentration column mapped just above it.
            Property(t => t.FormulationConcentration1).HasColumnName("FormulationConcentration_1");
            Property(t => t.ExpertRating).HasColumnName("ExpertRating");
            Property(t => t.IngredientBindConc).HasColumnName("IngredientBindConc");
            Property(t => t.IngredientConc).HasColumnName("IngredientConc");
            Property(t => t.IngredientDensity).HasColumnName("IngredientDensity");
            Property(t => t.Viscosity).HasColumnName("Viscosity");
            Property(t => t.SolvConc).HasColumnName("SolvConc");
            Property(t => t.InkConc).HasColumnName("InkConc");
            Property(t => t.Unit).HasColumnName("Unit");
            Property(t => t.InkPasteConc).HasColumnName("InkPasteConc");
            Property(t => t.IsFixed).HasColumnName("IsFixed");
            // This uses the same 19,9 precision as CanPrice.Price, which gives ten integer digits
            // and nine fractional digits.
            Property(t => t.IngredientPrice).HasColumnName("IngredientPrice")
                .HasPrecision(19, 9);
            Property(t => t.ColorIndex).HasColumnName("ColorIndex");
            Property(t => t.ColorPreview).HasColumnName("ColorPreview");
            Property(t => t.IngredientColorGroup).HasColumnName("Ingredient_ColorGroup");
            Property(t => t.ProductCode).HasColumnName("ProductCode");
            Property(t => t.LotNo).HasColumnName("LotNo");
            Property(t => t.Comment).HasColumnName("Comment");
            Property(t => t.FixFormulationConcentration).HasColumnName("FixFormulationConcentration");
            // Ignored properties exist only in memory. They are never read from or written to the
            // table, so any value set on them is lost once the entity is reloaded.
            Ignore(t => t.Supplier);
            Ignore(t => t.HyperLink);
            Ignore(t => t.PhysicalSampleConcentration);            
            Ignore(t => t.HeavyInkViscosity);
            Ignore(t => t.PrInkAmount);
            Ignore(t => t.PrInkAddition);
            Ignore(t => t.InkTechBinderConc);
            Ignore(t => t.HeavyInkAmount);
            Ignore(t => t.HeavyInkAddition);
            Ignore(t => t.PasteInkAmount);
            Ignore(t => t.PasteInkAddition);
            Ignore(t => t.ConcentrationFactor);
            Ignore(t => t.MinimumConcentration);
            Ignore(t => t.MaximumConcentration);
            Ignore(t => t.FixedConcentration);
            // TrackingState and ModifiedProperties are also excluded in the spectrum maps, which
            // keeps change-tracking bookkeeping out of the stored columns.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
            // Relationships
            HasRequired(t => t.Sample)
                .WithMany(t => t.SolidRecipes)
                .HasForeignKey(d => d.SampleOid);
        }
    }
}
