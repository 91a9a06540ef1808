/*
 * Not-found error that takes the recipe id as a string for its message.
 */
namespace Selratia.ColorHub.Exceptions;

public class RecipeNotFoundException : NotFoundException
{
    public RecipeNotFoundException(string recipeId) : base("Recipe with id " + recipeId + " was not found in the database.")
    {
    }
}
