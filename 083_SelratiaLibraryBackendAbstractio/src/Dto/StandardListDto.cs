/*
 * One page of standard search results with the total match count; Results starts empty rather than
 * null.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class StandardListDto
{
    public int TotalCount { get; set; }

    public int PageSize { get; set; }

    public int PageNumber { get; set; }

    public List<StandardSearchResultDto> Results { get; set; } = [];
}
