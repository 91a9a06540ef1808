/*
 * Converts domain samples and their solid recipe lines into SampleDS rows. AddSampleRow first
 * writes the columns every AbstractSample has, then runs a series of independent type tests, each
 * adding the columns one concrete sample kind carries. The tests do not exclude one another, so a
 * sample that is several of these types fills every matching block. AddSolidRecipeRow takes the
 * parent SampleRow and links the recipe line to it by Sample_OID, so the sample row must exist
 * before its recipe lines are added. Enum-typed properties are cast to int? before boxing.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using DomainSample = Selratia.Domain.DbEntities.SampleAggregate.Sample;
using DomainSolidRecipe = Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe;

namespace Selratia.Biz.Datasets {
    // Hand-kept: a domain sample (any kind) and its recipe lines added as rows, each property in the
    // column the EF6 mapping stores it in and the in-memory ones in the column of their name;
    // a null property, or one the sample's kind does not have, leaves its column null.
    public partial class SampleDS {
        /// <summary>
        /// Same helper as in ResultDS, private to this class: null or an empty nullable becomes
        /// DBNull.Value, so the column indexer stores a missing value.
        /// </summary>
        private static object ValueOrDbNull(object value) => value ?? System.DBNull.Value;

        public partial class SampleDataTable {
            public SampleRow AddSampleRow(AbstractSample sample) {
                // NewSampleRow returns a detached row that carries the column defaults; columns
                // that no branch below writes keep them.
                SampleRow row = this.NewSampleRow();
                // Oid, SampleType and CreationDate go through typed setters; they are the only
                // base values written without a null check.
                row.Sample_OID = sample.Oid;
                row.SampleType = sample.SampleType;
                row[this.NameColumn] = ValueOrDbNull(sample.Name);
                row[this.MemoColumn] = ValueOrDbNull(sample.Memo);
                row[this.LColumn] = ValueOrDbNull(sample.L);
                row[this.aColumn] = ValueOrDbNull(sample.a);
                row[this.bColumn] = ValueOrDbNull(sample.b);
                row[this.CColumn] = ValueOrDbNull(sample.C);
                row[this.hColumn] = ValueOrDbNull(sample.h);
                row[this.ContrastColumn] = ValueOrDbNull(sample.Contrast);
                row.CreationDate = sample.CreationDate;
                row[this.ModificationDateColumn] = ValueOrDbNull(sample.ModificationDate);
                // The cast to int? stores Status as its number and keeps an unset one null.
                row[this.StatusColumn] = ValueOrDbNull((int?)sample.Status);
                // The domain MyId property is stored in the ID column.
                row[this.IDColumn] = ValueOrDbNull(sample.MyId);
                row[this.ColorPreviewColumn] = ValueOrDbNull(sample.ColorPreview);
                row[this.SampleCodeColumn] = ValueOrDbNull(sample.SampleCode);
                row[this.Grouping_Sample_OIDColumn] = ValueOrDbNull(sample.GroupingSampleOid);
                row[this.SharedBlob_OIDColumn] = ValueOrDbNull(sample.SharedBlobOid);
                // The null-conditional read leaves SharedBlobData null both when no shared blob is
                // attached and when the blob holds no data.
                row[this.SharedBlobDataColumn] = ValueOrDbNull(sample.SharedBlob?.Data);
                // Skipped for any AbstractSample that is not a Sample, which leaves these columns
                // unwritten.
                if (sample is DomainSample s) {
                    row[this.ThicknessColumn] = ValueOrDbNull(s.Thickness);
                    row[this.ViscosityColumn] = ValueOrDbNull(s.Viscosity);
                    row[this.TopcoatColumn] = ValueOrDbNull(s.Topcoat);
                    row[this.TiterColumn] = ValueOrDbNull(s.Titer);
                    row[this.ContactColumn] = ValueOrDbNull(s.Contact);
                    row[this.SelectedCalibrationColumn] = ValueOrDbNull(s.SelectedCalibration);
                    row[this.BatchAmountColumn] = ValueOrDbNull(s.BatchAmount);
                    row[this.MetallicColumn] = ValueOrDbNull(s.Metallic);
                    row[this.ConcentrationColumn] = ValueOrDbNull(s.Concentration);
                    row[this.RenderCorrectionColumn] = ValueOrDbNull(s.RenderCorrection);
                    row[this.FormulationTypeColumn] = ValueOrDbNull((int?)s.FormulationType);
                    row[this.ColorimetrySampleTypeColumn] = ValueOrDbNull((int?)s.ColorimetrySampleType);
                    row[this.ManuallyChangedColumn] = ValueOrDbNull(s.ManuallyChanged);
                    row[this.SamplingAmountColumn] = ValueOrDbNull(s.SamplingAmount);
                    row[this.FormulationParametersColumn] = ValueOrDbNull(s.FormulationParametersBlob);
                    // SubstrateOid goes to Backing_Sample_OID, so the substrate is what this table
                    // calls the backing sample.
                    row[this.Backing_Sample_OIDColumn] = ValueOrDbNull(s.SubstrateOid);
                    row[this.FormulationParametersOidColumn] = ValueOrDbNull(s.FormulationParametersOid);
                    row[this.PigmentWeightColumn] = ValueOrDbNull(s.PigmentWeight);
                    row[this.BinderWeightColumn] = ValueOrDbNull(s.BinderWeight);
                    row[this.PriceColumn] = ValueOrDbNull(s.Price);
                    row[this.RecipeInfoColumn] = ValueOrDbNull(s.RecipeInfo);
                    // The domain SeWarning goes to SEWarning, spelled as the column spells it.
                    row[this.SEWarningColumn] = ValueOrDbNull(s.SeWarning);
                }
                // Not an else: a sample matching both this test and the one above gets both sets
                // of columns.
                if (sample is Standard standard) {
                    row[this.Offset_LColumn] = ValueOrDbNull(standard.Offset_L);
                    row[this.Offset_aColumn] = ValueOrDbNull(standard.Offset_a);
                    row[this.Offset_bColumn] = ValueOrDbNull(standard.Offset_b);
                    row[this.Offset_CColumn] = ValueOrDbNull(standard.Offset_C);
                    row[this.Offset_hColumn] = ValueOrDbNull(standard.Offset_h);
                    row[this.Offset_GlossColumn] = ValueOrDbNull(standard.Offset_Gloss);
                    row[this.ExpirationDateColumn] = ValueOrDbNull(standard.ExpirationDate);
                    // WhitebaseOid goes to Whitebase_SampleOID, the column with no underscore
                    // before OID.
                    row[this.Whitebase_SampleOIDColumn] = ValueOrDbNull(standard.WhitebaseOid);
                }
                if (sample is DependentStandard dependent) {
                    // Taken from the MasterSample object, not from an OID property; a null
                    // MasterSample leaves the column null.
                    row[this.Master_Sample_OIDColumn] = ValueOrDbNull(dependent.MasterSample?.Oid);
                }
                if (sample is Breakdown breakdown) {
                    row[this.BreakdownLevelColumn] = ValueOrDbNull(breakdown.BreakdownLevel);
                    row[this.Fulltone_Sample_OIDColumn] = ValueOrDbNull(breakdown.FulltoneSampleOid);
                }
                // Technology and SubstrateFactor are written only for substrates; every other kind
                // leaves them unwritten.
                if (sample is Substrate substrate) {
                    row[this.TechnologyColumn] = ValueOrDbNull((int?)substrate.Technology);
                    row[this.SubstrateFactorColumn] = ValueOrDbNull(substrate.SubstrateFactor);
                }
                // The row enters the table only after every matching block has run.
                this.Rows.Add(row);
                return row;
            }
        }

        public partial class SolidRecipeDataTable {
            /// <summary>
            /// Sample_OID comes from the parent row, not from the recipe, which ties the line to
            /// the row passed in.
            /// </summary>
            public SolidRecipeRow AddSolidRecipeRow(SampleRow parentSampleRow, DomainSolidRecipe solidRecipe) {
                SolidRecipeRow row = this.NewSolidRecipeRow();
                row.SolidRecipe_OID = solidRecipe.Oid;
                row.Sample_OID = parentSampleRow.Sample_OID;
                row.Sequence = solidRecipe.Sequence;
                row.Ingredient_OID = solidRecipe.IngredientOid;
                // IngredientType is cast to plain int and always written, unlike the enums below,
                // which go through int? and ValueOrDbNull.
                row.Ingredient_Type = (int)solidRecipe.IngredientType;
                // IngredientName goes through the typed setter, so unlike the columns below it is
                // not wrapped in ValueOrDbNull.
                row.IngredientName = solidRecipe.IngredientName;
                row[this.ConcentrationColumn] = ValueOrDbNull(solidRecipe.Concentration);
                row[this.FormulationConcentrationColumn] = ValueOrDbNull(solidRecipe.FormulationConcentration);
                row[this.FormulationConcentration_1Column] = ValueOrDbNull(solidRecipe.FormulationConcentration1);
                row[this.SupplierColumn] = ValueOrDbNull(solidRecipe.Supplier);
                row[this.ExpertRatingColumn] = ValueOrDbNull(solidRecipe.ExpertRating);
                row[this.IngredientBindConcColumn] = ValueOrDbNull(solidRecipe.IngredientBindConc);
                row[this.IngredientConcColumn] = ValueOrDbNull(solidRecipe.IngredientConc);
                row[this.IngredientDensityColumn] = ValueOrDbNull(solidRecipe.IngredientDensity);
                row[this.HyperLinkColumn] = ValueOrDbNull(solidRecipe.HyperLink);
                row[this.PhysicalSampleConcentrationColumn] = ValueOrDbNull(solidRecipe.PhysicalSampleConcentration);
                row[this.ViscosityColumn] = ValueOrDbNull(solidRecipe.Viscosity);
                row[this.SolvConcColumn] = ValueOrDbNull(solidRecipe.SolvConc);
                row[this.InkConcColumn] = ValueOrDbNull(solidRecipe.InkConc);
                // The int? cast stores the enum as its number and keeps an absent one null.
                row[this.UnitColumn] = ValueOrDbNull((int?)solidRecipe.Unit);
                row[this.HeavyInkViscosityColumn] = ValueOrDbNull(solidRecipe.HeavyInkViscosity);
                // PrInkAmount and PrInkAddition go to the PRInk columns; the names differ only in
                // case.
                row[this.PRInkAmountColumn] = ValueOrDbNull(solidRecipe.PrInkAmount);
                row[this.PRInkAdditionColumn] = ValueOrDbNull(solidRecipe.PrInkAddition);
                row[this.InkPasteConcColumn] = ValueOrDbNull(solidRecipe.InkPasteConc);
                row[this.InkTechBinderConcColumn] = ValueOrDbNull(solidRecipe.InkTechBinderConc);
                row[this.HeavyInkAmountColumn] = ValueOrDbNull(solidRecipe.HeavyInkAmount);
                row[this.HeavyInkAdditionColumn] = ValueOrDbNull(solidRecipe.HeavyInkAddition);
                row[this.PasteInkAmountColumn] = ValueOrDbNull(solidRecipe.PasteInkAmount);
                row[this.PasteInkAdditionColumn] = ValueOrDbNull(solidRecipe.PasteInkAddition);
                row[this.IsFixedColumn] = ValueOrDbNull(solidRecipe.IsFixed);
                row[this.IngredientPriceColumn] = ValueOrDbNull(solidRecipe.IngredientPrice);
                row[this.ColorIndexColumn] = ValueOrDbNull(solidRecipe.ColorIndex);
                row[this.ColorPreviewColumn] = ValueOrDbNull(solidRecipe.ColorPreview);
                row[this.Ingredient_ColorGroupColumn] = ValueOrDbNull((int?)solidRecipe.IngredientColorGroup);
                row[this.ConcentrationFactorColumn] = ValueOrDbNull(solidRecipe.ConcentrationFactor);
                row[this.ProductCodeColumn] = ValueOrDbNull(solidRecipe.ProductCode);
                row[this.MinimumConcentrationColumn] = ValueOrDbNull(solidRecipe.MinimumConcentration);
                row[this.MaximumConcentrationColumn] = ValueOrDbNull(solidRecipe.MaximumConcentration);
                row[this.FixedConcentrationColumn] = ValueOrDbNull(solidRecipe.FixedConcentration);
                row[this.LotNoColumn] = ValueOrDbNull(solidRecipe.LotNo);
                row[this.CommentColumn] = ValueOrDbNull(solidRecipe.Comment);
                row[this.FixFormulationConcentrationColumn] = ValueOrDbNull(solidRecipe.FixFormulationConcentration);
                // The line is added last, after every column is set.
                this.Rows.Add(row);
                return row;
            }
        }
    }
}
