/*
 * Represents one ingredient line of a solid recipe. A line is either bound to a SolidRecipe row in
 * the owning recipe's SampleDS, or detached with no row. A bound line looks its row up by key on
 * each access and reads or writes its columns, mapping database nulls to 0, empty strings or null.
 * A detached line, made with Guid.Empty, keeps name, lot, product code, concentration, weight,
 * volume and preview in private fields instead. The Weight and Volume setters write the shared
 * formulation column and then have the owning recipe recalculate, while saving, reloading, IsNew
 * and RowState are all handed to the owning recipe.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

using log4net;

using System;
using System.Data;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Ingredient line of a solid recipe.
    /// </summary>
    public class RecipeIngredientImpl : BOImpl, IRecipeIngredient
    {
        /// <summary>
        /// The owning recipe supplies the dataset, row state, save and reload; members that
        /// delegate to it need it to be non-null, and CreateEmpty leaves it null.
        /// </summary>
        private readonly SolidRecipeImpl recipe;
        /// <summary>
        /// Key of the SolidRecipe row; Guid.Empty marks a detached line whose values live in the
        /// fields below.
        /// </summary>
        private readonly Guid solidRecipeOID;
        /// <summary>
        /// Cached ingredient, set by the constructor when a colorant set is given, or later by
        /// Ingredient.
        /// </summary>
        private IIngredient ingredient;
        /// <summary>
        /// Kept only in memory and never written to the row.
        /// </summary>
        private double solidWeight;

        /// <summary>
        /// Used only while no row is bound.
        /// </summary>
        private string name;
        private string lotNumber;
        private double weight;
        private double volume;
        private string productCode;
        private double concentration;
        private string colorPreview;

        /// <summary>
        /// Create empty instance
        /// </summary>
        private RecipeIngredientImpl()
            : this(null, Guid.Empty)
        {
        }

        public RecipeIngredientImpl(SolidRecipeImpl recipe, Guid solidRecipeOid)
            : this(recipe, solidRecipeOid, null)
        {
        }

        /// <summary>
        /// Formats for ConcentrationDisplay and AmountDisplay; they stay N2 unless the recipe's
        /// calculation parameters give a digit count.
        /// </summary>
        private string concenctrationFormat = "N2";
        private string formulationFormat = "N2";

        public RecipeIngredientImpl(SolidRecipeImpl recipe, Guid solidRecipeOid, IColorantSet colorantSet)
        {
            this.recipe = recipe;
            this.solidRecipeOID = solidRecipeOid;

            if (recipe != null && recipe.CalculationParameters != null)
            {
                // For example, a NoDigitsFormulation of 3 gives "N3", so an amount of 12.5
                // displays as 12.500.
                formulationFormat = "N" + recipe.CalculationParameters.NoDigitsFormulation;
                concenctrationFormat = "N" + recipe.CalculationParameters.NoDigitsConcentration;
            }

            // This reads SolidRecipeRow, so passing a colorant set needs an OID whose row exists
            // in the recipe's dataset; an empty Ingredient_OID leaves the ingredient unset.
            if (colorantSet != null && (SolidRecipeRow.Ingredient_OID != Guid.Empty))
            {
                this.ingredient = new IngredientImpl(SolidRecipeRow.Ingredient_OID, colorantSet);
            }
        }

        /// <summary>
        /// Taken from the owning recipe, as are RowState and SampleDS, so these need a non-null
        /// recipe.
        /// </summary>
        public override bool IsNew
        {
            get { return recipe.IsNew; }
        }

        /// <summary>
        /// Returns a line bound to the given row key without touching the dataset; that row must
        /// exist before any row-backed member is read.
        /// </summary>
        public static RecipeIngredientImpl CreateNew(SolidRecipeImpl recipe, Guid solidRecipeOid, FORMULATION_TYPE formulationType)
        {
            RecipeIngredientImpl implementation = new RecipeIngredientImpl(recipe, solidRecipeOid);

            return implementation;
        }

        /// <summary>
        /// Create instance corresponding to a current blank new records
        /// </summary>
        /// <returns></returns>
        public static RecipeIngredientImpl CreateEmpty()
        {
            // The line has no recipe and Guid.Empty as its key, so the row-backed members fall
            // back to the private fields.
            return new RecipeIngredientImpl();
        }

        public override System.Data.DataRowState RowState => recipe.RowState;

        public SampleDS SampleDS => recipe.SampleDS;

        public SampleDS.SolidRecipeRow SolidRecipeRow
        {
            get
            {
                // Found by primary key on every access rather than cached. A key that is not found
                // throws ApplicationException, and Guid.Empty returns null.
                if (this.solidRecipeOID != Guid.Empty)
                {
                    SampleDS.SolidRecipeRow r = this.SampleDS.SolidRecipe.FindBySolidRecipe_OID(this.solidRecipeOID);
                    if (r == null)
                    {
                        throw new System.ApplicationException("Cannot access entity + SolidRecipe_OID + " + this.solidRecipeOID.ToString());
                    }
                    return r;
                }
                return null;
            }
        }

        [System.Obsolete("IIngredient should only be available from colornat set")]
        public IIngredient Ingredient
        {
            get
            {
                // Created without a colorant set when the constructor did not make one; this needs
                // a bound row, since SolidRecipeRow is read directly.
                if (this.ingredient == null && (SolidRecipeRow.Ingredient_OID != Guid.Empty))
                {
                    ingredient = new IngredientImpl(SolidRecipeRow.Ingredient_OID);

                }
                return ingredient;
            }
        }
        public string ProductCode
        {
            get
            {

                // Falls back to the private field both when the line is detached and when the
                // row's ProductCode is null, while the setter writes to the row whenever one is
                // bound.
                if (SolidRecipeRow != null && !SolidRecipeRow.IsProductCodeNull())
                    return SolidRecipeRow.ProductCode;
                else
                {
                    return productCode;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                    SolidRecipeRow.ProductCode = value;
                else
                {
                    productCode = value;
                }
            }
        }

        public string Name
        {
            get
            {
                if (SolidRecipeRow != null)
                    return SolidRecipeRow.IngredientName;
                else
                {
                    return name;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                    SolidRecipeRow.IngredientName = value;
                else
                {
                    name = value;
                }
            }
        }

        public string LotNumber
        {
            get
            {
                if (SolidRecipeRow != null)
                {
                    if (!SolidRecipeRow.IsLotNoNull())
                        return SolidRecipeRow.LotNo;
                    return "";
                }
                else
                {
                    return lotNumber;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                {
                    SolidRecipeRow.LotNo = value;
                }
                else
                {
                    lotNumber = value;
                }
            }
        }

        /// <summary>
        /// Density, Sequence and the other members that read SolidRecipeRow without a null check
        /// need a bound line.
        /// </summary>
        public double Density => SolidRecipeRow.IngredientDensity;

        public int Sequence
        {
            get
            {
                return SolidRecipeRow.Sequence;
            }
            set
            {
                SolidRecipeRow.Sequence = value;
            }
        }

        public double Concentration
        {
            get
            {
                if (SolidRecipeRow != null)
                {
                    if (!SolidRecipeRow.IsConcentrationNull())
                        return SolidRecipeRow.Concentration;
                    return 0;
                }
                else
                {
                    return concentration;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                {
                    SolidRecipeRow.Concentration = value;
                }
                else
                {
                    concentration = value;
                }
            }
        }

        public string ConcentrationDisplay
        {
            get
            {
                // Values within 1e-7 of zero display as "-". For example, 0.00000005 gives "-",
                // while 12.345 with N2 gives 12.35, with group separators following the current
                // culture.
                if (Math.Abs(this.Concentration) < 1e-7)
                    return "-";
                return this.Concentration.ToString(concenctrationFormat);
            }
        }

        public double DeltaWeight
        {
            get
            {
                // Read from the FormulationConcentration_1 column; a null reads as 0.
                if (!SolidRecipeRow.IsFormulationConcentration_1Null())
                    return SolidRecipeRow.FormulationConcentration_1;
                return 0;
            }
        }

        public double Amount
        {
            get
            {
                if (!SolidRecipeRow.IsFormulationConcentrationNull())
                    return SolidRecipeRow.FormulationConcentration;
                return 0;
            }
            set
            {
                // Writes only when the column is null or holds a different value, so assigning the
                // current value skips the write.
                if (SolidRecipeRow.IsFormulationConcentrationNull() ||
                    SolidRecipeRow.FormulationConcentration != value)
                    SolidRecipeRow.FormulationConcentration = value;
            }
        }

        public string AmountDisplay
        {
            get
            {
                if (Math.Abs(this.Amount) < 1e-7)
                    return "-";
                return this.Amount.ToString(formulationFormat);
            }
        }

        public string Comment
        {
            get
            {
                if (SolidRecipeRow != null && !SolidRecipeRow.IsCommentNull())
                    return SolidRecipeRow.Comment;
                return string.Empty;
            }
            set
            {
                // Uses the same write-on-change rule as Amount; unlike the getter, it needs a
                // bound row.
                if (SolidRecipeRow.IsCommentNull() || SolidRecipeRow.Comment != value)
                    SolidRecipeRow.Comment = value;
            }
        }

        public double ProductionCost { get; set; }

        /// <summary>
        /// For example, a Concentration of 25 and an IngredientPrice of 8 give 25 * 8 / 100 = 2.0;
        /// the decimal price is converted to double first.
        /// </summary>
        public double CostPerUnit => this.Concentration * (double)this.IngredientPrice / 100.0d;

        public double GetAmount(AmountTypeEnum amountType)
        {
            // A detached line gives NaN, which stays distinct from a real zero amount.
            if (SolidRecipeRow != null)
                return SolidRecipeRow.GetAmount(amountType);
            return Double.NaN;
        }

        public double GetDeltaAmount(AmountTypeEnum amountType)
        {
            if (SolidRecipeRow != null)
                return SolidRecipeRow.GetAddition(amountType);
            return Double.NaN;
        }

        public double Weight
        {
            get
            {
                if (SolidRecipeRow != null)
                {
                    // Weight, Volume and Amount all read and write the same
                    // FormulationConcentration column.
                    return SolidRecipeRow.IsFormulationConcentrationNull() ? 0 : SolidRecipeRow.FormulationConcentration;
                }
                else
                {
                    return weight;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                {
                    // The value is already in the row when Recalculate runs.
                    SolidRecipeRow.FormulationConcentration = value;
                    // Now recalculate.
                    this.recipe.Recalculate(FORMULATION_TYPE.Weight);
                    // Only the first formulation parameter is marked; when there is no result, no
                    // last sequence or an empty parameter list, the type is left unchanged.
                    if (this.recipe.RecipeResult != null && this.recipe.RecipeResult.LastResultSequence!= null &&
                        this.recipe.RecipeResult.LastResultSequence.FormulationParameters.FormulationParameter.Count > 0)
                    {
                        // Update the formulation type to reflect the fact that we are manually adjusting
                        // the formulation amount.
                        this.recipe.RecipeResult.LastResultSequence.FormulationParameters.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Weight;
                    }
                }
                else
                {
                    weight = value;
                }
            }
        }

        public double Volume
        {
            get
            {
                if (SolidRecipeRow != null)
                {
                    return SolidRecipeRow.IsFormulationConcentrationNull() ? 0 : SolidRecipeRow.FormulationConcentration;
                }
                else
                {
                    return volume;
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                {
                    // Mirrors the Weight setter, with Volume as the formulation type passed to
                    // Recalculate and stored in the first parameter.
                    SolidRecipeRow.FormulationConcentration = value;
                    // Now recalculate.
                    this.recipe.Recalculate(FORMULATION_TYPE.Volume);
                    if (this.recipe.RecipeResult != null && this.recipe.RecipeResult.LastResultSequence !=null&&
                        this.recipe.RecipeResult.LastResultSequence.FormulationParameters.FormulationParameter.Count > 0)
                    {
                        // Update the formulation type to reflect the fact that we are manually adjusting
                        // the formulation amount.
                        this.recipe.RecipeResult.LastResultSequence.FormulationParameters.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Volume;
                    }
                }
                else
                {
                    volume = value;
                }
            }
        }

        public double SolidWeight
        {
            get
            {
                return solidWeight;
            }
            set
            {
                solidWeight = value;
            }
        }

        public string ColorPreview
        {
            get
            {
                if (SolidRecipeRow != null)
                {
                    if (!SolidRecipeRow.IsColorPreviewNull())
                        return SolidRecipeRow.ColorPreview;
                    return "";
                }
                else
                {
                    // A detached line never returns null here, because an unset preview reads as
                    // an empty string.
                    return this.colorPreview ?? "";
                }
            }
            set
            {
                if (SolidRecipeRow != null)
                {
                    SolidRecipeRow.ColorPreview = value;
                }
                else
                {
                    colorPreview = value;
                }
            }
        }

        public Guid IngredientOID => SolidRecipeRow.Ingredient_OID;
        public IngredientType IngredientType => (IngredientType)SolidRecipeRow.Ingredient_Type;
        public ColorGroup ColorGroup
        {
            get
            {
                // A null colour group maps to ColorGroup.None; IngredientColorGroup below casts
                // the same column without this check.
                if (!SolidRecipeRow.IsIngredient_ColorGroupNull())
                {
                    return (ColorGroup)SolidRecipeRow.Ingredient_ColorGroup;
                }
                else
                {
                    return ColorGroup.None;
                }
            }
        }

        public IngredientColor IngredientColorGroup => (IngredientColor)SolidRecipeRow.Ingredient_ColorGroup;

        public decimal IngredientPrice
        {
            get
            {
                // A null price reads as 0, which also makes CostPerUnit 0.
                if (!SolidRecipeRow.IsIngredientPriceNull())
                {
                    return SolidRecipeRow.IngredientPrice;
                }
                else
                {
                    return 0.0M;
                }
            }
        }

        /// <summary>
        /// The line's identity is the SolidRecipe row key, which is Guid.Empty for a detached line.
        /// </summary>
        public override Guid OID => this.solidRecipeOID;

        public double? ColorantConcentration
        {
            get
            {
                // Returns null when the column is null, so an unset value stays distinct from 0,
                // unlike Concentration; BinderConcentration follows the same rule.
                if (SolidRecipeRow.IsIngredientConcNull())
                {
                    return null;
                }
                else
                {
                    return SolidRecipeRow.IngredientConc;
                }
            }
        }

        public double? BinderConcentration
        {
            get
            {
                if (SolidRecipeRow.IsIngredientBindConcNull())
                {
                    return null;
                }
                else
                {
                    return SolidRecipeRow.IngredientBindConc;
                }
            }
        }

        public override bool Save()
        {
            // Saves the whole owning recipe, not just this line; true is returned whenever the
            // call comes back, and any exception from the recipe passes through.
            recipe.Save();
            return true;
        }

        public override void Reload()
        {
            // Reloads the whole owning recipe. Because SolidRecipeRow is looked up by key, this
            // line afterwards reads whichever row with its key the recipe's dataset then holds.
            recipe.Reload();
        }
    }
}
