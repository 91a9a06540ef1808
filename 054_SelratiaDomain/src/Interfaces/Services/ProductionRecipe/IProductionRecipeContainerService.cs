/*
 * Declares the async steps from a production recipe DTO to a saved colormatch template. The
 * product template loaded first is an input to LoadColormatchTemplateAsync. A new sequence can be
 * created from the template, and SaveAsync returns an int.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ProductionRecipe;

public interface IProductionRecipeContainerService
{
  Task<Result> CreateNewSequenceFromColormatchTemplateAsync(Result result, PosProductionRecipeDto recipeDto, CancellationToken ct);
  Task<ProductTemplate> LoadProductTemplateAsync(PosProductionRecipeDto productionRecipeDto, CancellationToken ct);
  Task<Result> LoadColormatchTemplateAsync(PosProductionRecipeDto productionRecipeDto, ProductTemplate productTemplate, CancellationToken ct);
  Task<int> SaveAsync(Result colormatchTemplate, CancellationToken ct);
}
