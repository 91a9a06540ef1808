// used by SelveraRecipeWriter.BaseOtherInserts (the recipe system reported in progress)
namespace Selratia.Domain.Constants;

/// <summary>
/// The recipe system a Selvera export writes for.
/// </summary>
public enum RecipeSystem
{
    Schulz,
    MaxVest
}
