/*
 * Handler contract that turns a jobs-summary request DTO into a summary response DTO, cancellable
 * by token.
 */
using System.Threading;
using System.Threading.Tasks;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Queries.Interfaces;

public interface IGetJobsSummaryQueryHandler
{
    Task<GetJobsSummaryResponseDto> HandleAsync(GetJobsSummaryRequestDto request, CancellationToken ct);
}
