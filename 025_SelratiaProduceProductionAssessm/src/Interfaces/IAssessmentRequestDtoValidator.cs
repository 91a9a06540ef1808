/*
 * Checks an incoming assessment request DTO; the method returns no result value.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentRequestDtoValidator
{
    void Validate(AssessmentRequestDto assessmentRequestDto);
}
