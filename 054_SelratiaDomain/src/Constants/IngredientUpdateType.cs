/*
 * Five ingredient update outcomes, implicitly numbered 0 to 4, Remove last.
 */
namespace Selratia.Domain.Constants;

public enum IngredientUpdateType
{
    NoUpdate,
    Update,
    Add,
    NoUpdateAndSetToNotApproved,
    Remove
}
