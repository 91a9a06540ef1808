using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;

/// <summary>
/// Abstraction over the request shapes that can name an assessment job, so validators can
/// read the identifier without knowing which request type they are handling.
/// </summary>
public interface IAssessmentJobIdentifier
{
    /// <summary>
    /// Validators read the job identifier only through this property, so every request type that
    /// names a job exposes it here.
    /// </summary>
    AssessmentIdentifierDTO Identifier { get; set; }
}
