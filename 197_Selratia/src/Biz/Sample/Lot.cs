/*
 * Represents one lot of an ingredient: a chosen Amount kept within zero and MaxAmount, with
 * MaxAmount capped by the lot's available amount. When a DeltaIngredientImpl is attached,
 * MaxAmount follows that object's MissingAmount through its PropertyChanged event. Select switches
 * Amount between the full available amount and zero, subject to the same clamp. Two static
 * factories build observable lot collections, one from an export-recipe dataset matched against a
 * colorant set, the other from a recipe sequence's predicted solid recipe.
 */
using System;
using System.ComponentModel;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.Framework.Collections;

namespace Selratia.Biz.Sample
{
    public class Lot : BOImpl
    {
        public Lot(string ingredientName, string productCode, string lotNumber, string comment, double availableAmount)
        {
            this.ingredientName = ingredientName;
            this.productCode = productCode;
            this.lotNumber = lotNumber;
            this.comment = comment;
            this.availableAmount = availableAmount;

            // Until a DeltaIngredient is attached, the maximum equals the whole available amount.
            this.maxAmount = availableAmount;
        }

        public string LotNumber
        {
            get { return lotNumber; }
        }

        public string Comment
        {
            get { return comment; }
        }

        public double AvailableAmount
        {
            get { return availableAmount; }
            set { availableAmount = value; }
        }

        public double Amount
        {
            get { return amount; }
            set
            {
                // The value is clamped to the range 0 to MaxAmount: with MaxAmount 5, a value of 7
                // gives 5 and -2 gives 0. Changes below 1e-07 are ignored, so a no-op write raises
                // no "Amount" notification.
                var a = value < MaxAmount ? value : MaxAmount;
                a = a > 0 ? a : 0;
                if (Math.Abs(a - amount) < 1e-07) return;
                amount = a;
                Changed("Amount");
            }
        }

        public string IngredientName
        {
            get { return ingredientName; }
            set { ingredientName = value; }
        }

        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        public static ObservableCollectionSafe<Lot> GetLotsFromExportRecipeDS(IColorantSet colorantSet, ExportRecipeDS exportRecipeDs)
        {
            var retVal = new ObservableCollectionSafe<Lot>();

            // Name fallback per lot row: "*" by default, "*<name> >not def." when a dataset
            // ingredient row matches (the last matching row wins), and the colorant ingredient's
            // Name when one matches both product code and lot number.
            for (var j=0; j< exportRecipeDs.Lot.Count; j++)
            {
                var ingredientName = "*";
                foreach (var row in exportRecipeDs.Ingredient)
                {
                    if (row.IngredientID == exportRecipeDs.Lot[j].IngredientID)
                    {
                        ingredientName = "*" + row.IngredientName + " >not def.";
                    }
                }

                // throw an exception if multiple ingredients with the same product code and lot number are found
                var ingredEnum = colorantSet.IngredientEnum;
                IIngredient ingredient = null;
                // The lot row's IngredientID is compared with the colorant ingredient's
                // ProductCode. A second match throws with a Lot built from the row, so duplicates
                // abort the whole collection.
                while (ingredEnum.MoveNext())
                {
                    if (ingredEnum.Current.ProductCode == exportRecipeDs.Lot[j].IngredientID
                        && ingredEnum.Current.LotNumber == exportRecipeDs.Lot[j].LotNumber)
                    {
                        // check if other ingredients will be found
                        if (ingredient != null)
                        {
                            // ingredient non unique
                            throw new IngredientNotFoundException("PRODUCT_CODE_LOT_NUMBER_INGREDIENT_NOT_UNIQUE", new Lot(ingredientName, exportRecipeDs.Lot[j].IngredientID, exportRecipeDs.Lot[j].LotNumber, exportRecipeDs.Lot[j].Comment, exportRecipeDs.Lot[j].AvailableAmount));
                            
                        }
                        ingredient = ingredEnum.Current;
                        ingredientName = ingredient.Name;
                    }
                }

                // The new lot's amount starts at 0, and its maximum equals the row's
                // AvailableAmount.
                retVal.Add(new Lot(ingredientName, exportRecipeDs.Lot[j].IngredientID, exportRecipeDs.Lot[j].LotNumber, exportRecipeDs.Lot[j].Comment, exportRecipeDs.Lot[j].AvailableAmount));
            }
            return retVal;
        }

        public override string ToString()
        {
            return lotNumber;
        }

        /// <summary>
        /// Setting true requests the available amount, but the Amount setter clamps it: with
        /// available 10 and MaxAmount 4, Amount becomes 4.
        /// </summary>
        public bool Select
        {
            get { return selected; }
            set
            {
                selected = value;
                if (selected)
                    Amount = availableAmount;
                else
                    Amount = 0;
            }
        }

        public DeltaIngredientImpl DeltaIngredient
        {
            set
            {
                // MaxAmount is recomputed right away, and the subscription keeps it in step with
                // later changes to the delta ingredient.
                deltaIngredient = value;
                MaxAmount = deltaIngredient.MissingAmount;
                deltaIngredient.PropertyChanged += deltaIngredient_PropertyChanged;
            }
        }

        private void deltaIngredient_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to "Amount" trigger a recompute; other property notifications are
            // ignored.
            if (e.PropertyName == "Amount")
                MaxAmount = deltaIngredient.MissingAmount;
        }

        public double MaxAmount
        {
            get { return maxAmount; }
            set
            {
                // The current amount is added, so the lot's own Amount still fits under the new
                // maximum. The sum is then capped at AvailableAmount and floored at 0: missing 3
                // with amount 2 and available 10 gives 5, and missing 12 gives 10. Amount itself
                // is not re-clamped here.
                var a = value + amount;
                a = a < AvailableAmount ? a : AvailableAmount;
                maxAmount = a > 0 ? a : 0;
            }
        }

        #region Attributes

        private string ingredientName,
            productCode,
            lotNumber,
            comment;

        private double availableAmount,
            amount;

        private bool selected;

        private DeltaIngredientImpl deltaIngredient;
        private double maxAmount;

        #endregion

        #region BOImpl

        /// <summary>
        /// A fresh sequential GUID is created for each instance when it is built.
        /// </summary>
        private Guid oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

        public override Guid OID
        {
            get { return oid; }
        }

        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override DataRowState RowState
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// CalculateBatch runs before the predicted sample's solid recipe is read. Each lot is
        /// selected in its initializer after construction, and because no DeltaIngredient is
        /// attached, Amount becomes the ingredient amount, or 0 if that is negative.
        /// </summary>
        public static ObservableCollectionSafe<Lot> GetLotsFromRecipeSequence(
            RecipeSequenceImpl recipeSequenceImpl)
        {
            var retVal = new ObservableCollectionSafe<Lot>();

            recipeSequenceImpl.CalculateBatch();
            var ingrEnum = recipeSequenceImpl.PredictedSample.SolidRecipe.IngredientsEnum;
            while (ingrEnum.MoveNext())
            {
                var ingredient = ingrEnum.Current;
                var lot = new Lot(ingredient.Name, ingredient.ProductCode, ingredient.LotNumber, ingredient.Comment, ingredient.Amount)
                { Select = true };
                retVal.Add(lot);
            }

            return retVal;
        }
    }
}
