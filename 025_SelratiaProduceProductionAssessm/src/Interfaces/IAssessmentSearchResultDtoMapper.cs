/*
 * Maps an array of search response DTOs into a read-only collection of domain assessment search
 * results, given the known custom property types.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using AssessmentSearchResponseDto = Selratia.Produce.ProductionAssessment.Abstractions.Dto.AssessmentSearchResponseDto;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentSearchResultDtoMapper
{
    IReadOnlyCollection<IAssessmentSearchResult> CreateAssessmentSearchResults(AssessmentSearchResponseDto[] assessmentSearchResultDtos, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties);
}
