/*
 * Declares the client that fetches one assessment request by sample barcode, searches requests
 * with a search DTO, and sends assessment results.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IProductionAssessmentClient
    {
        Task<AssessmentRequestDto> GetRequestAsync(string sampleBarcode, CancellationToken ct = default);
        Task<AssessmentSearchResponseDto[]> SearchRequestsAsync(AssessmentSearchRequestDto assessmentSearchRequestDto, CancellationToken ct = default);
        Task SendResultsAsync(AssessmentResultDto assessmentResult, CancellationToken ct = default);
    }
}
