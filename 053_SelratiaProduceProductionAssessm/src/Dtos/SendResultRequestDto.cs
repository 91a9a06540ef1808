/*
 * Requests sending the result of the assessment named by Identifier, its only payload.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class SendResultRequestDTO(AssessmentIdentifierDTO identifier) : IAssessmentJobIdentifier
{
    public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
}
