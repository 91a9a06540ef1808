/*
 * Holds a total count, job summaries and a nullable Cursor string; the IList itself stays mutable.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetJobsSummaryResponseDto(int TotalCount, IList<JobSummaryDto> JobsSummary, string? Cursor);
