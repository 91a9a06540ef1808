/*
 * Pairs a FromColibriRecipeDto with the message explaining why it failed validation; both are
 * fixed at construction.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Services;

public sealed class RecipeValidationFailure
{
    public RecipeValidationFailure(FromColibriRecipeDto recipe, string message)
    {
        Recipe = recipe;
        Message = message;
    }

    public FromColibriRecipeDto Recipe { get; }

    public string Message { get; }
}
