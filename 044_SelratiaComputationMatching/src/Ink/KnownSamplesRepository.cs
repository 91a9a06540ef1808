/*
 * Loads the physical samples behind recipes so they can serve as known samples for a given
 * colorant set. Both methods build the same result filter, query the recipe repository inside a
 * read-only repository context and use each recipe's last result. They differ in how recipes are
 * chosen and in strictness: the folder variant quietly skips recipes that do not fit, while the id
 * variant rejects the whole request if any returned recipe does not fit.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Computation.Matching.Ink;

public class KnownSamplesRepository
{
    private readonly IRecipeRepository _recipeRepository;
    public KnownSamplesRepository(IRecipeRepository recipeRepository)
    {
        _recipeRepository = recipeRepository;
    }

    /// <summary>
    /// Recipes with no results, whose last result belongs to another colorant set, or whose last
    /// physical sample is null are skipped. The list can therefore be shorter than the number of
    /// recipes found, including empty.
    /// </summary>
    public async Task<List<Sample>> GetKnownSamplesFromFolders(IEnumerable<Guid> recipeFolders, Guid colorantSetId, SpectrumCondition spectrumCondition, CancellationToken ct)
    {
        using ReadonlyRepositoryContext ctx = new ReadonlyRepositoryContext();
        {
            // Leaves out shared blobs, target, standard and predicted results and keeps only the
            // last sequence, so Results.Last() below is picked from that reduced set.
            var filter = new ResultFilterSet()
            {
                ExcludeSharedBlobs = true,
                ExcludeTarget = true,
                ExcludeStandard = true,
                ExcludePredicted = true,
                OnlyLastSequence = true
            };
            filter.AddFolderPks(recipeFolders);

            var recipes = await _recipeRepository
                .GetByFilterAsync(filter, ct)
                .ConfigureAwait(false);

            var result = recipes.Where(recipe => recipe.Results.Count > 0 && recipe.Results.Last().ColorantSetOid == colorantSetId)
                .Select(recipe => recipe.Results.Last().PhysicalSample)
                .Where(ps => ps is not null)
                .ToList();

            return result;
        }
    }

    /// <summary>
    /// Strict lookup by recipe primary key: the returned list has one sample per recipe found, in
    /// the repository's order.
    /// </summary>
    public async Task<List<Sample>> GetKnownSamplesFromRecipes(IEnumerable<Guid> recipeIds, Guid colorantSetId, SpectrumCondition spectrumCondition, CancellationToken ct)
    {
        using ReadonlyRepositoryContext ctx = new ReadonlyRepositoryContext();
        {
            var filter = new ResultFilterSet()
            {
                ExcludeSharedBlobs = true,
                ExcludeTarget = true,
                ExcludeStandard = true,
                ExcludePredicted = true,
                OnlyLastSequence = true,
            };
            filter.AddPrimaryKeys(recipeIds);

            var recipes = await _recipeRepository
                .GetByFilterAsync(filter, ct)
                .ConfigureAwait(false);

            // A single bad recipe fails the whole call: no results, a null last physical sample,
            // or a null or different colorant set on the last result. Ids that match no recipe are
            // not reported here, because only returned recipes are checked.
            if (recipes.Select(recipe => recipe.Results).Any(r => r.Count == 0 || r.Last().PhysicalSample is null ||
                (r.Last().ColorantSetOid == null || r.Last().ColorantSetOid != colorantSetId)))
            {
                throw new Exception("There are invalid recipes.");
            }

            // The check above ensures that every recipe has a last result with a non-null sample,
            // so no null filtering is needed here.
            var result = recipes.Select(recipe => recipe.Results.Last().PhysicalSample).ToList();

            return result;
        }
    }
}
