/*
 * Immutable amounts for one ingredient; every member is required, so each must be set in the
 * object initializer.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record InkIngredientAmountDto
{
    public required Guid IngredientOid { get; init; }
    public required double BasicInkAmount { get; init; }
    public required double PrintReadyAmount { get; init; }
    public required double SolventAmount { get; init; }
}
