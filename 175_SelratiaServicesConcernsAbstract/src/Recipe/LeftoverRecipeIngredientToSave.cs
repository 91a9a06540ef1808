/*
 * Pairs a quantity with the colorant set ingredient it refers to.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record LeftoverRecipeIngredientToSave(double Quantity, Guid ColorantSetIngredientOid);
