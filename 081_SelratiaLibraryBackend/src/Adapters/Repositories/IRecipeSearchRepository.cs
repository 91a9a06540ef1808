/*
 * Declares async recipe reads: a paged search driven by a parameter object, and a lookup returning
 * recipe search results for a set of ids.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IRecipeSearchRepository
{
    Task<PagedList<RecipeSearchResult>> SearchRecipesAsync(RecipeSearchParameters recipeSearchParameters);
    Task<List<RecipeSearchResult>> GetRecipesByOidsAsync(IEnumerable<Guid> oids);
}
