/*
 * Turns domain search results into response DTOs, either one at a time or as a whole sequence. It
 * maps the result type enum to its DTO counterpart and passes the status enum on as its name
 * string.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response;
using Selratia.BrandAndDesign.Backend.Domain.Search;

namespace Selratia.BrandAndDesign.Backend.Adapters;

public static class SearchMapper
{
    public static List<SearchResponseDto> Map(IEnumerable<SearchResult> s)
    {
        return s.Select(i => Map(i)).ToList();
    }

    public static SearchResponseDto Map(SearchResult s) =>
        new(s.BrandItemOid, Map(s.TypeEnum), s.Name, s.Id, s.Status.ToString(), s.ParentBrandOid, s.FolderOid, s.CreatedAt, s.ModifiedAt, s.PropertyData);

    /// <summary>
    /// Only the three known result types map; any other value throws ArgumentOutOfRangeException
    /// carrying the value's name.
    /// </summary>
    private static SearchResultTypeDtoEnum Map(SearchResultTypeEnum s)
    {
        return s switch
        {
            SearchResultTypeEnum.Brand => SearchResultTypeDtoEnum.Brand,
            SearchResultTypeEnum.SubBrand => SearchResultTypeDtoEnum.SubBrand,
            SearchResultTypeEnum.BrandItem => SearchResultTypeDtoEnum.BrandItem,
            _ => throw new ArgumentOutOfRangeException(nameof(s), s, s.ToString())
        };
    }
}
