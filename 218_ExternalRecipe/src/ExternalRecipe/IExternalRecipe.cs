/*
 * Declares how an external recipe is fetched by key, sent, saved and held as the selected
 * sequence.
 */
using Selratia.BusinessObject;

namespace ExternalRecipe
{
    public interface IExternalRecipe
    {
        bool GetRecipe(string key);
        void SendRecipe(RecipeSequenceImpl recipe);
        void GetRecipeSequence(string key, RecipeSequenceImpl sequence);
        void SaveRecipe();
        RecipeSequenceImpl SelectedRecipe { get; set; }
    }
}
