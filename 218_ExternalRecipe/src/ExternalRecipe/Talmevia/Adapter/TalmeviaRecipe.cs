/*
 * Models a recipe as an ordered list of steps, with the last step taken as the target and the one
 * before it as the reference. Each step holds ingredients whose gram and unit quantities mirror
 * each other. Refreshing a step matches each ingredient by TechIdentifier in the previous step to
 * record its previous grams, sums the grams, then sets each ingredient's percent share.
 * BatchSplitIngredientData keeps a separate amount and delta model whose delta total is supplied
 * from outside.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Services.Enumerations;
using Factory = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace ExternalRecipe.Talmevia.Adapter
{
    public class TalmeviaRecipe
    {
        #region Fields

        private static readonly IColibriLogger Log = Factory.ObjectFactory.CreateLogger(typeof(TalmeviaRecipe));

        #endregion
        public static bool ApplyNiceDecimalRounding = true;

        /// <summary>
        /// Snaps a value to four decimals (with the default factor) only when that barely changes
        /// it. Otherwise it keeps the original value. For example, 1.23449999 becomes 1.2345, while
        /// 1.23456 is kept because 1.2346 is too far off.
        /// </summary>
        public static decimal NiceDecimalRounding(decimal origValue, bool doRounding = true, decimal decimalFactor = 10000M, decimal allowedDecimalErrorSquare = 0.0000000001M)
        {
            if (doRounding)
            {
                var scaledValue = origValue * decimalFactor;
                // The "####" format rounds the scaled value to a whole number. A scaled value that
                // rounds to zero formats as an empty string, and one too large for a long also
                // fails to parse; in both cases roundedLong stays 0.
                long.TryParse(scaledValue.ToString("####"), out var roundedLong);
                var recalculatedValue = roundedLong / decimalFactor;
                var decimalError = origValue - recalculatedValue;
                // The tolerance is relative: error² < 1e-10·value² means |error| < 1e-5·|value|.
                // For 1.23449999 the error is -1e-8, and 1e-16 is below about 1.5e-10.
                var allowedErrorForValue = allowedDecimalErrorSquare * origValue * origValue;

                // For origValue 0 both sides are 0, so the strict comparison takes the "too large"
                // branch, which still returns 0.
                if (decimalError * decimalError < allowedErrorForValue)
                {
                    if (decimalError == 0)
                    {

                        Log.Debug($"NO decimal rounding: {origValue} -> {recalculatedValue}; difference ZERO: {decimalError}");
                        return origValue;
                    }
                    else
                    {

                        Log.Info($"Perform decimal rounding: {origValue} -> {recalculatedValue}");
                        return recalculatedValue;
                    }
                }
                else
                {
   
                    Log.Debug($"NO decimal rounding: {origValue} -> {recalculatedValue}; difference too large: {decimalError}");
                    return origValue;
                }

            }
            else
            {
                return origValue;
            }


        }

        #region Methods

        /// <summary>
        /// Name = FA number
        /// </summary>
        public string RecipeName { get; set; }

        public string FaNumber { get; set; }

        /// <summary>
        /// Joins the four parts with underscores, for example "A","B","C","D" gives "A_B_C_D"; a
        /// null part adds nothing between its underscores.
        /// </summary>
        public static string TalmeviaRecipeName(string eProdOrderNr, string eMaterialDesc, string eMaterialNr, string eBatchNr)
        {
            return eProdOrderNr + "_" + eMaterialDesc + "_" + eMaterialNr + "_" + eBatchNr;
        }

        /// <summary>
        /// Same scheme with five parts, in FA, shop floor, biz center, description, number order.
        /// </summary>
        public static string TalmeviaRecipeNameBrinozo(string faNumber, string shopFloorControlNumber, string bizCenter, string materialDescription, string materialNumber)
        {
            return faNumber + "_" + shopFloorControlNumber + "_" + bizCenter + "_" + materialDescription + "_" + materialNumber;
        }

        public string GetRecipeId()
        {
            // BRINOZO recipes need the shop floor control number and the plant added to the FA
            // number, so that the id stays unique for the same FA number.
            return IsBrinozoRecipe ? FaNumber + "_" + BrinozoShopFloorControlNumber + "_" + Plant : FaNumber;
        }

        public bool IsBrinozoRecipe { get; set; }
        public string BrinozoShopFloorControlNumber { get; set; }

        public string StandardProductCode { get; set; }
        public string StandardName { get; set; }

        public string RecipeBatch { get; set; }

        public string Plant { get; set; }

        public Guid? RecipeOid { get; set; }
        public RECIPE_TYPE RecipeState { get; set; }


        public Guid? StandardOid { get; set; }

        public DateTime? LastSyncedModificationDate { get; set; }

        /// <summary>
        /// When the recipe was first built here; kept with the recipe's JSON, so a stored recipe
        /// keeps its date. Written to the export recipe row's CreationDate.
        /// </summary>
        public DateTime RecipeCreationDate { get; set; } = DateTime.UtcNow;

        private List<TalmeviaRecipeStep> recipeSteps;

        /// <summary>
        /// Created on first read with capacity 1, so it is never null; it has no setter, so callers
        /// add steps to this list.
        /// </summary>
        public List<TalmeviaRecipeStep> RecipeSteps
        {
            get
            {
                if (recipeSteps != null)
                {
                    return recipeSteps;
                }

                recipeSteps = new List<TalmeviaRecipeStep>(1);
                return recipeSteps;
            }
        }


        /// <summary>
        /// The last step is the target step for refreshing; null when there are no steps.
        /// </summary>
        public TalmeviaRecipeStep GetLastStep()
        {
            return RecipeSteps.Count > 0 ? RecipeSteps[RecipeSteps.Count - 1] : null;
        }

        /// <summary>
        /// The reference step; null with fewer than two steps.
        /// </summary>
        public TalmeviaRecipeStep GetPreLastStep()
        {
            return RecipeSteps.Count > 1 ? RecipeSteps[RecipeSteps.Count - 2] : null;
        }



        /// <summary>
        /// Returns the grams of the first ingredient in step with the same TechIdentifier. Returns
        /// null when step is null or has no match, which leaves that ingredient without a previous
        /// quantity.
        /// </summary>
        public decimal? QuantityGramOfStep(TalmeviaRecipeIngredient ingredient, TalmeviaRecipeStep step)
        {
            if (step != null)
                foreach (var otherStepIngredient in step.Ingredients)
                    if (otherStepIngredient.TechIdentifier == ingredient.TechIdentifier)
                        return otherStepIngredient.QuantityGram;

            return null;
        }


        /// <summary>
        /// Refreshes Percent of last step (target)
        /// </summary>
        public decimal? RefreshAllPercentsAndDeltaQuantities()
        {
            // With a single step the previous step is null, so every PreviousQuantityGram becomes
            // null and each delta is null.
            var previousStep = GetPreLastStep();
            var lastStep = GetLastStep();

            // Yields the last step's gram total, or null when there are no steps.
            return lastStep!= null ? RefreshAllPercentsAndDeltaQuantitiesOfStep(lastStep, previousStep) : null;
        }

        /// <summary>
        /// Refreshes Percent of given step
        /// </summary>
        public decimal? RefreshAllPercentsAndDeltaQuantitiesOfStep(TalmeviaRecipeStep step, TalmeviaRecipeStep previousStep)
        {
            decimal quantityCount = 0;

            if (step != null)
            {
                

                // This first pass must finish before percents are set, because each percent needs
                // the full total.
                foreach (var ingredient in step.Ingredients)
                {
                    var previousQuantity = QuantityGramOfStep(ingredient, previousStep);

                    ingredient.PreviousQuantityGram = previousQuantity;

                    quantityCount += ingredient.QuantityGram;
                }

                // Example: grams 30 and 10 give a total of 40, so the percents are 75 and 25.
                foreach (var ingredient in step.Ingredients)
                {
                    // A zero total, as with an empty step or all-zero grams, sets 0 percent
                    // instead of dividing by zero.
                    if (quantityCount != 0)
                    {
                        ingredient.QuantityPercent = 100 * ingredient.QuantityGram / quantityCount;
                    }
                    else
                    {
                        ingredient.QuantityPercent = 0;
                    }
                }

                return quantityCount;
            }

            // A null step gives null, whereas a step with no ingredients gives 0.
            return null;


        }





        #endregion

    }

    public class TalmeviaRecipeStep
    {
        public TalmeviaRecipeStep()
        {
            // Starts empty, but the property is settable, so it can be replaced or set to null.
            Ingredients = new List<TalmeviaRecipeIngredient>(5);
        }

        public int MatchingSequence { get; set; }

        /// <summary>
        /// Shows if this step is a predicted outcome (when isPredicted=true) or a real-measured sample (when isPredicted=false)
        /// </summary>
        public bool IsPredicted { get; set; }

        public Guid? SampleOid { get; set; }

        public List<TalmeviaRecipeIngredient> Ingredients { get; set; }

        /// <summary>
        /// Returns null for a null or empty list, not 0.
        /// </summary>
        public decimal? TotalQuantityGram()
        {
            decimal totalQuantityG = 0;

            if (Ingredients?.Count > 0)
            {
                foreach (var item in Ingredients)
                {
                    totalQuantityG += item.QuantityGram;
                }

                return totalQuantityG;
            }

            return null;
        }

        /// <summary>
        /// Adds the squares of the ingredient deltas that have a value, for example 3 and -4 give
        /// 25. Returns 0 when no ingredient has a previous quantity.
        /// </summary>
        public decimal TotalSquareDeltaGram()
        {
            decimal totalSquareDeltaG = 0;

            if (Ingredients?.Count > 0)
            {
                foreach (var item in Ingredients)
                {
                    var deltaQuantityG = item.DeltaQuantityGram;
                    if (deltaQuantityG.HasValue)
                    {
                        totalSquareDeltaG += deltaQuantityG.Value * deltaQuantityG.Value;
                    }
                }
            }

            return totalSquareDeltaG;
        }
    }



    public class TalmeviaRecipeIngredient
    {
        #region TalmeviaRecipeIngredient



        /// <summary>
        /// Each new ingredient gets its own TechIdentifier from SequentialGuidCreator;
        /// QuantityGramOfStep uses this identifier to match ingredients across steps. The unit
        /// starts as grams.
        /// </summary>
        public TalmeviaRecipeIngredient()
        {
            TechIdentifier = SequentialGuidCreator.NewGuid();
            SapUnit = MeasurementUnit.G.Symbol;
            
            BatchDesc = "";
        }


        public string IngredientProductCode { get; set; }
        public string IngredientName { get; set; }

        public string BatchDesc { get; set; }



        public string SapUnit { get; set; }

        /// <summary>
        /// Converts grams into SapUnit; TransformSapUnitIntoGrams does the reverse.
        /// </summary>
        public decimal TransformIntoSapUnit(decimal value)
        {
            return MeasurementUnit.Convert(value, MeasurementUnit.G.Symbol, MeasurementUnit.GetUnit(SapUnit), true);
        }

        public decimal TransformSapUnitIntoGrams(decimal value)
        {
            return MeasurementUnit.Convert(value, SapUnit, MeasurementUnit.G, true);
        }





        #region Quantitiy + QuantityGram + QuantityUnit

        private decimal quantity;

        public decimal Quantity
        {
            get => quantity;

            // Writes the gram field directly, not through QuantityGram, so the two setters do not
            // call each other back and forth. Nothing is converted when the value is unchanged or
            // SapUnit is null.
            set
            {
                if (value != quantity)
                {
                    quantity = value;

                    if (SapUnit != null)
                        quantityGram = TransformSapUnitIntoGrams(quantity);
                }
            }
        }



        private decimal quantityGram;

        public decimal QuantityGram
        {
            get => quantityGram;

            set
            {
                // Mirrors Quantity's setter in the other direction.
                if (value != quantityGram)
                {
                    quantityGram = value;

                    if (SapUnit != null)
                        quantity = TransformIntoSapUnit(quantityGram);
                }
            }
        }

        public decimal QuantityPercent { get; set; }

        #endregion

        public Guid TechIdentifier { get; set; }
        public Guid? IngredientOid { get; set; }
        #endregion



        /// <summary>
        /// Stays null until PreviousQuantityGram is set, for example by a percent refresh; 12 g now
        /// against 10 g before gives 2.
        /// </summary>
        public decimal? DeltaQuantityGram
        {
            get
            {
                return PreviousQuantityGram.HasValue ? QuantityGram - PreviousQuantityGram.Value : (decimal?)null;
            }
        }

        public decimal? PreviousQuantityGram { get; set; }

        public string ColorPreview
        {
            get;
            set;
        }
    }


    public class BatchSplitIngredientData
    {
        public BatchSplitIngredientData(string productCode)
        {
            ProductCode = productCode;
        }
        /// <summary>
        /// If this scaling component was added by the Editor GUI or not.
        /// </summary>
        public bool CreatedInEditor { get;  set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Name of located color kind OR who registered the colorant
        /// </summary>
        public string Name { get; set; }

        public string BatchDesc { get; set; }
        public string InitialBatchDesc { get; set; }

        public decimal Amount { get; set; }

        public decimal AmountPercent { get; set; }
        public decimal? PreviousAmount { get; set; }

        public decimal? DeltaAmount
        {
            // With no previous amount the whole amount counts as the delta, so this never returns
            // null; Amount 5 with no previous amount gives 5.
            get
            {
                if (!PreviousAmount.HasValue)
                    return Amount;
                else
                    return Amount - PreviousAmount.Value;
            }
        }

        public decimal? DeltaAmountPercent
        {
            // Gives the share of DeltaAmountTotal, which is set from outside; a delta of 2 against
            // a total of 8 gives 25. Returns null when the total is unset or zero.
            get
            {
                int factor = 100;

                if (DeltaAmount.HasValue && DeltaAmountTotal.HasValue && DeltaAmountTotal != 0)
                {
                    return factor * DeltaAmount / DeltaAmountTotal;
                }

                return null;
            }
        }




        public decimal? DeltaAmountTotal { get; set; }

        public string ColorPreview { get; set; }

    }

}
