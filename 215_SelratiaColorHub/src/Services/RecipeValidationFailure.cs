using Selratia.ColorHub.Abstractions.Dtos.FromSelratiaDtos;

namespace Selratia.ColorHub.Services;

public sealed class RecipeValidationFailure
{
    public RecipeValidationFailure(FromSelratiaRecipeDto recipe, string message)
    {
        Recipe = recipe;
        Message = message;
    }

    public FromSelratiaRecipeDto Recipe { get; }

    public string Message { get; }
}
