/*
 * Holds the assessment identifier for an accept-existing request and exposes it through
 * IAssessmentJobIdentifier.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class AcceptExistingRequestDTO(AssessmentIdentifierDTO identifier) : IAssessmentJobIdentifier
{
	public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
}
