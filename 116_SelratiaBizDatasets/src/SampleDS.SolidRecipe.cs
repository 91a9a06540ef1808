/*
 * Builds one ingredient row for a sample's solid recipe, links it to its parent sample row and
 * adds it to the table. The caller passes every value except the row key, which is created here.
 * Since Rows.Add comes last, constraints and change events fire only once the row is fully filled.
 */
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the AddSolidRecipeRow form its callers use. It takes the sample
    // row first and gives the line a new sequential OID; after the hyperlink it names viscosity,
    // solvent and ink concentration, unit, ink paste concentration and the print-ready, heavy and
    // paste ink amounts, then the columns from IsFixed on. The columns it does not name stay null.
    public partial class SampleDS {
        public partial class SolidRecipeDataTable {
            public SolidRecipeRow AddSolidRecipeRow(SampleRow parentSampleRowByFK_Sample_SolidRecipe, int Sequence, System.Guid Ingredient_OID,
                    int Ingredient_Type, string IngredientName, double Concentration, double FormulationConcentration,
                    double FormulationConcentration_1, string Supplier, int ExpertRating, double IngredientBindConc, double IngredientConc,
                    double IngredientDensity, string HyperLink, double Viscosity, double SolvConc, double InkConc, int Unit,
                    double InkPasteConc, double PRInkAmount, double HeavyInkAmount, double PasteInkAmount, bool IsFixed,
                    decimal IngredientPrice, string ColorIndex, string ColorPreview, int Ingredient_ColorGroup, double ConcentrationFactor,
                    string ProductCode, double MinimumConcentration, double MaximumConcentration, double FixedConcentration, string LotNo,
                    string Comment) {
                // NewRow goes through NewRowFromBuilder, so the cast to SolidRecipeRow always
                // holds; the row stays detached until Rows.Add.
                SolidRecipeRow row = ((SolidRecipeRow)(this.NewRow()));
                // SolidRecipe_OID must be non-null and unique in the table, and a fresh sequential
                // GUID meets both without caller input.
                row.SolidRecipe_OID = SequentialGuidCreator.NewGuid();
                // Sample_OID may not be null, and no parameter sets it directly, so it is filled
                // only through this parent link.
                row.SampleRow = parentSampleRowByFK_Sample_SolidRecipe;
                // The value-type arguments are always stored, so these columns never stay null on
                // rows built here; the null guards in the row getters matter for rows filled some
                // other way.
                row.Sequence = Sequence;
                row.Ingredient_OID = Ingredient_OID;
                row.Ingredient_Type = Ingredient_Type;
                row.IngredientName = IngredientName;
                row.Concentration = Concentration;
                row.FormulationConcentration = FormulationConcentration;
                row.FormulationConcentration_1 = FormulationConcentration_1;
                row.Supplier = Supplier;
                row.ExpertRating = ExpertRating;
                row.IngredientBindConc = IngredientBindConc;
                row.IngredientConc = IngredientConc;
                row.IngredientDensity = IngredientDensity;
                row.HyperLink = HyperLink;
                row.Viscosity = Viscosity;
                row.SolvConc = SolvConc;
                row.InkConc = InkConc;
                row.Unit = Unit;
                row.InkPasteConc = InkPasteConc;
                row.PRInkAmount = PRInkAmount;
                row.HeavyInkAmount = HeavyInkAmount;
                row.PasteInkAmount = PasteInkAmount;
                row.IsFixed = IsFixed;
                row.IngredientPrice = IngredientPrice;
                row.ColorIndex = ColorIndex;
                row.ColorPreview = ColorPreview;
                row.Ingredient_ColorGroup = Ingredient_ColorGroup;
                row.ConcentrationFactor = ConcentrationFactor;
                row.ProductCode = ProductCode;
                row.MinimumConcentration = MinimumConcentration;
                row.MaximumConcentration = MaximumConcentration;
                row.FixedConcentration = FixedConcentration;
                row.LotNo = LotNo;
                row.Comment = Comment;
                // Rows.Add checks the unique and not-null constraints, and its change events reach
                // any SolidRecipeRowChanging and SolidRecipeRowChanged handlers.
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
