/*
 * Pairs an old and a new ingredient and derives the update type from which of them is present.
 * Only a new ingredient means Add, only an old one means NoUpdateAndSetToNotApproved, and both
 * mean NoUpdate.
 */
using System;

namespace Selratia.Domain.Tuples
{
    public class UpdateIngredientWrapper
    {
        public UpdateIngredientWrapper(Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient oldIngredient, Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient newIngredient)
        {
            OldIngredient = oldIngredient;
            NewIngredient = newIngredient;

            // Both properties are assigned before this check, but the throw ensures no instance
            // with two nulls is ever returned.
            if (oldIngredient == null && newIngredient == null)
            {
                throw new Exception("At least one ingredient must be set");
            }

            if (oldIngredient == null)
            {
                IngredientUpdateType = Constants.IngredientUpdateType.Add;
            }
            else if (newIngredient == null)
            {
                IngredientUpdateType = Constants.IngredientUpdateType.NoUpdateAndSetToNotApproved;
            }
            else
            {
                IngredientUpdateType = Constants.IngredientUpdateType.NoUpdate;
            }
        }

        public Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient OldIngredient { get; }

        public Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient NewIngredient { get; }

        /// <summary>
        /// Settable, so callers can override the derived type after construction.
        /// </summary>
        public Constants.IngredientUpdateType IngredientUpdateType { get; set; }
    }
}
