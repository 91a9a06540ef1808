/*
 * Declares a search by name or SKU with a requested result count, returning summaries, and a load
 * of one full production recipe by its Guid.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ProductionRecipe;

public interface IProductionRecipeService
{
  Task<List<PosProductionRecipeSearchDto>> GetRecipesByNameOrSku(
      string searchQuery,
      int numResults,
      CancellationToken ct
  );

  Task<PosProductionRecipeDto> LoadProductionRecipeAsync(Guid recipeId, CancellationToken ct);
}
