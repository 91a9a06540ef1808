/*
 * Request holding an identifier plus a required AssessmentKind; there is no parameterless
 * constructor, so both must be given.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class JobFlagsInfoRequestDTO(AssessmentIdentifierDTO identifier, AssessmentTypeEnum assessmentKind) : IAssessmentJobIdentifier
{
	public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
	/// <summary>
	/// Kept apart from the identifier's nullable AssessmentType, so the two can hold different
	/// values.
	/// </summary>
	public AssessmentTypeEnum AssessmentKind { get; set; } = assessmentKind;
}
