/*
 * Asks for a jobs summary, with paging options carried in one nested request.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record GetJobsSummaryRequestDto(PaginationRequestDto PagingRequest);
