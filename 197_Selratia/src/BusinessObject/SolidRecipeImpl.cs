using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.Data.ColorantSet;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// The solid recipe of one sample: its SolidRecipe rows, each shown as a RecipeIngredientImpl.
    /// The rows live in the sample's SampleDS, so the recipe is stored when the sample is saved.
    /// </summary>
    public class SolidRecipeImpl : BOImpl, IRecipe
    {
        private readonly SampleImpl sample;

        public SolidRecipeImpl(ISample sample)
        {
            this.sample = (SampleImpl)sample;
        }

        #region IBO Members

        /// <summary>
        /// A recipe has no OID of its own; it is identified by the sample it belongs to.
        /// </summary>
        public override Guid OID => sample.OID;

        public override DataRowState RowState => sample.RowState;

        public override bool IsNew => sample.IsNew;

        /// <summary>
        /// Saves the whole sample, since the recipe rows are part of its SampleDS.
        /// </summary>
        public override bool Save()
        {
            sample.Save();
            return true;
        }

        public override void Reload()
        {
            sample.Reload();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from the sample on every access, because the sample may replace its dataset.
        /// </summary>
        public SampleDS SampleDS => sample.SampleDS;

        public CalculationParametersImpl CalculationParameters => sample.CalculationParameters;

        public IRecipeResult RecipeResult => sample.RecipeResult;

        public BindingList<IRecipeIngredient> Ingredients =>
            new BindingList<IRecipeIngredient>(GetIngredients(true).Cast<IRecipeIngredient>().ToList());

        public IEnumerator<IRecipeIngredient> IngredientsEnum => Ingredients.GetEnumerator();

        /// <summary>
        /// True when every ingredient line carries a product code, so lines can be matched by code
        /// instead of by name. A recipe without lines counts as set.
        /// </summary>
        public bool IsProductCodeSet => SolidRecipeRows.All(r => !r.IsProductCodeNull() && !string.IsNullOrWhiteSpace(r.ProductCode));

        /// <summary>
        /// The sample's recipe rows that are not deleted, in recipe order.
        /// </summary>
        private IEnumerable<SampleDS.SolidRecipeRow> SolidRecipeRows =>
            sample.SampleRow.GetSolidRecipeRows()
                .Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                .OrderBy(r => r.Sequence);

        #endregion

        #region Methods

        /// <summary>
        /// One ingredient per recipe line. Without pseudos the solvent and technical binder lines,
        /// which the ink formulation adds on its own, are left out.
        /// </summary>
        public List<RecipeIngredientImpl> GetIngredients(bool withPseudos)
        {
            return SolidRecipeRows
                .Where(r => withPseudos || !IsPseudoIngredient(r))
                .Select(r => new RecipeIngredientImpl(this, r.SolidRecipe_OID))
                .ToList();
        }

        /// <summary>
        /// Sum of the formulation amounts of all lines; a line without an amount counts as 0.
        /// </summary>
        public double GetTotalAmount()
        {
            return SolidRecipeRows.Sum(r => r.IsFormulationConcentrationNull() ? 0.0d : r.FormulationConcentration);
        }

        public IRecipeIngredient GetIngredient(Guid ingredientOID)
        {
            SampleDS.SolidRecipeRow row = SolidRecipeRows.FirstOrDefault(r => r.Ingredient_OID == ingredientOID);
            return row == null ? null : new RecipeIngredientImpl(this, row.SolidRecipe_OID);
        }

        public bool HasIngredients()
        {
            return SolidRecipeRows.Any();
        }

        public IRecipeIngredient AddRecipeIngredient()
        {
            SampleDS.SolidRecipeRow row = AddSolidRecipeRow(Guid.Empty, 0, "");
            return new RecipeIngredientImpl(this, row.SolidRecipe_OID);
        }

        /// <summary>
        /// Adds a line for the colorant set ingredient with its type, name, density, product code,
        /// lot and colour group; its amounts start at 0.
        /// </summary>
        public IRecipeIngredient AddRecipeIngredient(IIngredient ingredient)
        {
            SampleDS.SolidRecipeRow row = AddSolidRecipeRow(ingredient.OID, (int)ingredient.IngredientType, ingredient.Name);
            row.IngredientDensity = ingredient.Density;
            row.Ingredient_ColorGroup = (int)ingredient.IngredientColorGroup;
            row.ProductCode = ingredient.ProductCode;
            row.LotNo = ingredient.LotNumber;

            ColorantSetDS.IngredientRow ingredientRow = ingredient.IngredientRow;
            if (ingredientRow != null)
            {
                if (!ingredientRow.IsBindConcNull()) row.IngredientBindConc = ingredientRow.BindConc;
                if (!ingredientRow.IsConcNull()) row.IngredientConc = ingredientRow.Conc;
            }

            return new RecipeIngredientImpl(this, row.SolidRecipe_OID);
        }

        public void RemoveRecipeIngredient(IRecipeIngredient ingredient)
        {
            SampleDS.SolidRecipeRow row = SampleDS.SolidRecipe.FindBySolidRecipe_OID(ingredient.OID);
            row?.Delete();
        }

        /// <summary>
        /// Deletes every line, so the removal is stored with the next save of the sample.
        /// </summary>
        public void Clear()
        {
            foreach (SampleDS.SolidRecipeRow row in SolidRecipeRows.ToList())
            {
                row.Delete();
            }
        }

        /// <summary>
        /// Recalculates the recipe after its amounts or concentrations were edited, with the
        /// colorant set, formulation and calculation parameters of the sample's recipe result and
        /// the given formulation type. For solid formulation the batch amounts follow from the
        /// concentrations, otherwise the concentrations follow from the entered amounts. Without a
        /// recipe result there is nothing to calculate with.
        /// </summary>
        public void Recalculate(FORMULATION_TYPE formulationType)
        {
            IResultSequence resultSequence = RecipeResult?.LastResultSequence;
            if (resultSequence?.ColorantSet == null)
            {
                return;
            }

            var formulationParameters = new FormulationParametersBO(resultSequence.FormulationParameters);
            formulationParameters.FormulationParameter[0].FormulationType = (int)formulationType;
            bool volumetric = resultSequence.CalculationParameters.CalculationParameters[0].Volumetric;

            var formulation = new Formulation(resultSequence.ColorantSet.ColorantSetDS);
            if (formulationType == FORMULATION_TYPE.Solid)
            {
                formulation.CalculateBatch(sample.SampleBO, formulationParameters, volumetric);
            }
            else
            {
                formulation.CalculateSolids(sample.SampleBO, formulationParameters, volumetric);
            }
        }

        /// <summary>
        /// Copies price, density and the binder and colorant concentrations of the colorant set
        /// ingredients into the recipe lines of the samples, and returns the formulation for that
        /// colorant set. The colorant set is the one of the recipe.
        /// </summary>
        public static Formulation CopyValuesFromColorantSet(RecipeImpl recipeImpl, SampleDS samples)
        {
            return CopyValuesFromColorantSet(recipeImpl.ColorantSetBO, samples);
        }

        /// <summary>
        /// As above, with the colorant set the result row was calculated with.
        /// </summary>
        public static Formulation CopyValuesFromColorantSet(ResultDS.ResultRow resultRow, SampleDS samples)
        {
            return CopyValuesFromColorantSet(ColorantSets.GetColorantSetBo(resultRow.ColorantSet), samples);
        }

        private static Formulation CopyValuesFromColorantSet(ColorantSetBO colorantSet, SampleDS samples)
        {
            foreach (SampleDS.SolidRecipeRow row in samples.SolidRecipe)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Lines whose ingredient is not in the colorant set keep their values.
                ColorantSetDS.IngredientRow ingredient = colorantSet.Ingredient.FindByIngredient_OID(row.Ingredient_OID);
                if (ingredient == null)
                {
                    continue;
                }

                // The colorant set price wins over the global price, as in the cost calculation.
                if (!ingredient.IsPriceNull())
                {
                    row.IngredientPrice = ingredient.Price;
                }
                else if (!ingredient.IsGlobalPriceNull())
                {
                    row.IngredientPrice = ingredient.GlobalPrice;
                }

                if (!ingredient.IsDensityNull()) row.IngredientDensity = ingredient.Density;
                if (!ingredient.IsBindConcNull()) row.IngredientBindConc = ingredient.BindConc;
                if (!ingredient.IsConcNull()) row.IngredientConc = ingredient.Conc;
            }

            return new Formulation(colorantSet);
        }

        /// <summary>
        /// Solvent and technical binder lines are pseudo ingredients of an ink recipe.
        /// </summary>
        private static bool IsPseudoIngredient(SampleDS.SolidRecipeRow row)
        {
            return row.Ingredient_Type == (int)IngredientType.Solvent ||
                   row.Ingredient_Type == (int)IngredientType.TechBinder;
        }

        /// <summary>
        /// Appends a line after the last one, with its amounts at 0.
        /// </summary>
        private SampleDS.SolidRecipeRow AddSolidRecipeRow(Guid ingredientOid, int ingredientType, string ingredientName)
        {
            int sequence = SolidRecipeRows.Select(r => r.Sequence).DefaultIfEmpty(0).Max() + 1;

            SampleDS.SolidRecipeRow row = SampleDS.SolidRecipe.NewSolidRecipeRow();
            row.SolidRecipe_OID = SequentialGuidCreator.NewGuid();
            row.Sample_OID = sample.OID;
            row.Sequence = sequence;
            row.Ingredient_OID = ingredientOid;
            row.Ingredient_Type = ingredientType;
            row.IngredientName = ingredientName ?? "";
            row.Concentration = 0;
            row.FormulationConcentration = 0;
            row.FormulationConcentration_1 = 0;
            SampleDS.SolidRecipe.AddSolidRecipeRow(row);

            return row;
        }

        #endregion

        /// <summary>
        /// Sum of the ingredients' concentrations, shown as each ingredient's ConcentrationDisplay is
        /// (the recipe's concentration digits, "N2" without calculation parameters; "-" for zero).
        /// </summary>
        public string SumConcentrationDisplay =>
            FormatSum(Ingredients.Sum(i => i.Concentration), CalculationParameters == null ? "N2" : "N" + CalculationParameters.NoDigitsConcentration);

        /// <summary>
        /// Sum of the ingredients' amounts, shown as each ingredient's AmountDisplay is (the recipe's
        /// formulation digits, "N2" without calculation parameters; "-" for zero).
        /// </summary>
        public string SumAmountDisplay =>
            FormatSum(Ingredients.Sum(i => i.Amount), CalculationParameters == null ? "N2" : "N" + CalculationParameters.NoDigitsFormulation);

        private static string FormatSum(double sum, string format) => Math.Abs(sum) < 1e-7 ? "-" : sum.ToString(format);
    }
}
