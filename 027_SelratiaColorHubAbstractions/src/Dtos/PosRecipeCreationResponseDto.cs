/*
 * Reports the outcome of creating recipes. Submitted recipes are sorted into accepted, already
 * existing and missing-ingredient lists, with error messages alongside. The derived type adds the
 * recipes that were also forwarded.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

/// <summary>
/// Adds only ForwardedRecipes, which is get-only, unlike the settable lists it inherits.
/// </summary>
public class PosRecipeCreationAndForwardResponseDto : PosRecipeCreationResponseDto
{
    public PosRecipeCreationAndForwardResponseDto(
        IList<PosRecipeDto> acceptedRecipes,
        IList<PosRecipeDto> alreadyExistingRecipes,
        IList<PosRecipeDto> missingIngredientRecipes,
        IList<string> errorMessages,
        IList<PosRecipeDto> forwardedRecipes) : base(acceptedRecipes, alreadyExistingRecipes, missingIngredientRecipes, errorMessages)
    {
        ForwardedRecipes = forwardedRecipes;
    }

    public IList<PosRecipeDto> ForwardedRecipes { get; }
}

/// <summary>
/// Each list is stored exactly as the caller passed it, without copying, so later changes through
/// the caller's reference show up here.
/// </summary>
public class PosRecipeCreationResponseDto(
    IList<PosRecipeDto> acceptedRecipes,
    IList<PosRecipeDto> alreadyExistingRecipes,
    IList<PosRecipeDto> missingIngredientRecipes,
    IList<string> errorMessages)
{
    public IList<PosRecipeDto> AcceptedRecipes { get; set; } = acceptedRecipes;
    public IList<PosRecipeDto> AlreadyExistingRecipes { get; set; } = alreadyExistingRecipes;
    public IList<PosRecipeDto> MissingIngredientRecipes { get; set; } = missingIngredientRecipes;
    public IList<string> ErrorMessages { get; set; } = errorMessages;
}
