/*
 * Pairs two Ingredient rows with an optional Concentration: one under IngredientOid and
 * Ingredient, the other under ElementIngredientOid and Ingredient1. Both keys are nullable, so the
 * Set methods clear a key when given null, unlike the calibration and price links. CreateNewGuids
 * and UncoupleItemsForExport drop references but leave the keys, so a copied or exported row still
 * names its ingredients by Oid.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class IngredientComposition : ModelBase, ICloneableDetailEntity, IDeletable
    {
        private Guid? ingredientOid;
        private Guid? elementIngredientOid;
        private double? concentration;

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid? IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        [ModelProperty(PropertyAlias = "ElInOi")]
        public Guid? ElementIngredientOid { get => elementIngredientOid; set => SetValuePersistent(ref elementIngredientOid, value); }

        [ModelProperty(PropertyAlias = "Co")]
        public double? Concentration { get => concentration; set => SetValuePersistent(ref concentration, value); }

        private Ingredient ingredient;

        [ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient { get => ingredient; set => SetValue(ref ingredient, value); }

        private Ingredient ingredient1;

        [ReverseNavigationProperty(PropertyAlias = "In1")]
        public virtual Ingredient Ingredient1 { get => ingredient1; set => SetValue(ref ingredient1, value); }

        /// <summary>
        /// Keeps reference and key consistent in both directions: null clears IngredientOid as well
        /// as Ingredient.
        /// </summary>
        public void SetIngredient(Ingredient newIngredient)
        {
            Ingredient = newIngredient;

            if (newIngredient != null)
            {
                IngredientOid = newIngredient.Oid;
            }
            else
            {
                IngredientOid = null;
            }
        }

        /// <summary>
        /// Writes Ingredient1 and ElementIngredientOid together. Ingredient1 is the reference
        /// behind ElementIngredientOid, so the two must be set as a pair through this method.
        /// </summary>
        public void SetElementIngredient(Ingredient newIngredient1)
        {
            Ingredient1 = newIngredient1;

            if (newIngredient1 != null)
            {
                ElementIngredientOid = newIngredient1.Oid;
            }
            else
            {
                ElementIngredientOid = null;
            }
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            // Only the element reference is dropped. ElementIngredientOid keeps its old value, and
            // the Ingredient reference is left as it is.
            Ingredient1 = null;
        }

        /// <summary>
        /// Clears both references while both keys remain, so the exported row carries only Oids.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            Ingredient = null;
            Ingredient1 = null;
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }
    }
}
