/*
 * Wraps an assessment identifier for a job detail request, exposed through
 * IAssessmentJobIdentifier.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public class JobDetailRequestDTO(AssessmentIdentifierDTO identifier) : IAssessmentJobIdentifier
{
	/// <summary>
	/// Lets the object be created without arguments, filling in three empty ids and null enums.
	/// </summary>
	public JobDetailRequestDTO() : this(new AssessmentIdentifierDTO(string.Empty, string.Empty, string.Empty, default, default)) { }
	public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
}
