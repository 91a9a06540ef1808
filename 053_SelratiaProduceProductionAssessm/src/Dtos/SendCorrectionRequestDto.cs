/*
 * Requests a correction for the assessment named by Identifier, which is its only payload.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    public class SendCorrectionRequestDTO(AssessmentIdentifierDTO identifier) : IAssessmentJobIdentifier
    {
        public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
    }
}
