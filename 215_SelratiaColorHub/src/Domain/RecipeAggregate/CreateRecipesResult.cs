/*
 * Collects the outcome of creating recipes: accepted, already existing and missing-ingredient
 * lists, plus error messages that can still be appended after construction through
 * AttachErrorMessage.
 */
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class CreateRecipesResult
    {
        public CreateRecipesResult( 
            IList<PoolRecipeWithIngredients> acceptedRecipes, 
            IList<DuplicatePoolRecipeWithIngredients> alreadyExistingRecipes,
            IList<PoolRecipe> missingIngredientRecipes)
        {
            AcceptedRecipes = acceptedRecipes;
            AlreadyExistingRecipes = alreadyExistingRecipes;
            MissingIngredientRecipes = missingIngredientRecipes;
            // Starts empty so AttachErrorMessage can add to it without a null check.
            ErrorMessages = new List<string>();
            
        }

        /// <summary>
        /// The chained constructor runs first and creates an empty list, which this body then
        /// replaces with the caller's list; later attachments add to that same list.
        /// </summary>
        public CreateRecipesResult(
            IList<PoolRecipeWithIngredients> acceptedRecipes,
            IList<DuplicatePoolRecipeWithIngredients> alreadyExistingRecipes,
            IList<PoolRecipe> missingIngredientRecipes,
            
            IList<string> errorMessages) : this(acceptedRecipes, alreadyExistingRecipes, missingIngredientRecipes)
        {
            ErrorMessages = errorMessages;

        }

        public IList<PoolRecipeWithIngredients> AcceptedRecipes { get; }
        public IList<DuplicatePoolRecipeWithIngredients> AlreadyExistingRecipes { get; }
        public IList<PoolRecipe> MissingIngredientRecipes { get; }
        public IList<string> ErrorMessages { get; }

        public void AttachErrorMessage(string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                ErrorMessages.Add(error);
            }
        }
        /// <summary>
        /// Unlike the single-string overload, this adds every entry, including null or empty ones.
        /// </summary>
        public void AttachErrorMessage(IList<string> errors)
        {
            foreach (var error in errors)
            {
                ErrorMessages.Add(error);
            }
        }



    }


}
