/*
 * Declares asynchronous loading of recipe lists, either from preview search results or from Guid
 * lists, with an overload that takes both the Guids and the search results.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeBizService
{
    Task<IList<Recipe>> LoadRecipeFromSearchResultAsync(IReadOnlyCollection<IPreviewSearchResult> searchResults, CancellationToken cancellationToken);

    Task<IList<Recipe>> LoadRecipeFromGuidAsync(IList<Guid> guids, CancellationToken cancellationToken);
    Task<IList<Recipe>> LoadRecipeFromGuidAsync(IList<Guid> guids, IReadOnlyCollection<IPreviewSearchResult> searchResults, CancellationToken cancellationToken);
}
