/*
 * Answers a paged job-summary request. It decodes the optional cursor into an offset and turns the
 * filter and sort parameters into query objects. It then asks IJobQueries for one page, the total
 * count and a flag for whether more rows remain. The items are mapped to summary DTOs. A new
 * cursor is built from the old offset plus the page size only when more rows remain.
 */
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Pagination.Cursors;
using Selvera.Evaluation.Application.Queries.Interfaces;
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Queries;

namespace Selvera.Evaluation.Application.Queries;

public class GetJobsSummaryQueryHandler(IJobQueries jobQueries) : IGetJobsSummaryQueryHandler
{
    private readonly IJobQueries _jobQueries = jobQueries;

    public async Task<GetJobsSummaryResponseDto> HandleAsync(GetJobsSummaryRequestDto request, CancellationToken ct)
    {
        // A condition name that matches no FilterConditionEnum member makes Enum.Parse throw,
        // though the match ignores case; null filter params give an empty list.
        var pagingRequest = request.PagingRequest;

        // Decode cursor if provided
        var cursor = string.IsNullOrEmpty(pagingRequest.Cursor)
            ? null
            : JobCursorMapper.FromCursorString(pagingRequest.Cursor);

        // Convert request filters to query filters
        var filters = pagingRequest.FilterParams?.Select(kvp =>
            new JobQueryFilter(
                Column: kvp.Key,
                FilterType: kvp.Value.FilterType,
                Condition: Enum.Parse<FilterConditionEnum>(kvp.Value.Type, true),
                Value: kvp.Value.Filter
            ))?.ToList() ?? [];

        // Convert request sorts to query sorts
        JobQuerySort? sort = null;
        // Without sort params, sort stays null and the order is left to the query layer; any
        // direction other than Asc means descending.
        if (pagingRequest.SortParams != null)
        {
            sort = new JobQuerySort(
                Column: pagingRequest.SortParams.ColId,
                Ascending: pagingRequest.SortParams.Sort == Dtos.Enumerations.SortDirectionEnum.Asc
            );
        }

        // Execute the query with paging
        var (items, totalCount, hasNext) = await _jobQueries.GetJobsSummaryAsync(
            pageSize: pagingRequest.PageSize,
            cursorOffset: cursor?.Offset,
            filters: filters,
            sort: sort,
            ct: ct
        );

        // Map job summaries to DTOs
        var dtos = items.Select(JobMapper.ToSummaryDto).ToList();

        // Generate next cursor if there are more items
        // Next cursor should point to the next item after this page
        string? nextCursor = hasNext
            ? JobCursorMapper.ToCursorString((cursor?.Offset ?? 0) + pagingRequest.PageSize!.Value)
            : null;

        // The next offset is the old offset plus the page size, so no cursor and size 10 gives 10,
        // and offset 20 gives 30; on the last page the cursor is null.
        return new GetJobsSummaryResponseDto(
            TotalCount: totalCount,
            JobsSummary: dtos,
            Cursor: nextCursor
        );
    }
}
