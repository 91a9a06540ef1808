/*
 * Turns an incoming assessment request DTO into a domain assessment request, given the custom
 * property types known to the caller.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using CustomPropertyTypeReadOnlyModel = Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentRequestDtoMapper
{
    IAssessmentRequest CreateAssessmentRequest(AssessmentRequestDto assessmentRequestDto, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties);
}
