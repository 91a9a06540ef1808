/*
 * Contract that dispatches an array of POS recipe DTOs and returns an array.
 */
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.Services.Interfaces;

public interface IDispatchRecipeService
{
  Task<PosRecipeDto[]> DispatchRecipes(PosRecipeDto[] recipes, CancellationToken ct = default);
}
