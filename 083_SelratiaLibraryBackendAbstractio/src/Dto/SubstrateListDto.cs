/*
 * One page of substrate search results with the total count; Results starts empty rather than
 * null.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class SubstrateListDto
{
    public int TotalCount { get; set; }

    public int PageSize { get; set; }

    public int PageNumber { get; set; }

    public List<SubstrateSearchResultDto> Results { get; set; } = [];
}
