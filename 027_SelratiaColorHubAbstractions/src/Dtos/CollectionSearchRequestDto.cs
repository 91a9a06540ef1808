/*
 * Bundles the inputs of a collection search: a filter text, a cap on the result count and the
 * IncludeEmptyCollections flag, all passed to one constructor.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class CollectionSearchRequestDto
{
    public CollectionSearchRequestDto(string searchFilter, int maxNumResults, bool includeEmptyCollections)
    {
        SearchFilter = searchFilter;
        MaxNumResults = maxNumResults;
        IncludeEmptyCollections = includeEmptyCollections;
    }

    public string SearchFilter { get; set; }
    public int MaxNumResults { get; set; }
    public bool IncludeEmptyCollections { get; set; }
}
