/*
 * Outcome of a simulated push, with recipes held in three lists: accepted, already existing and
 * missing an ingredient, plus free-text error messages. The class only stores these lists, so
 * whoever builds it decides which list each recipe goes into.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.DirectTrack;

public class SimulatePushResponseDto(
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
