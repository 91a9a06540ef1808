using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if custom properties update is not allowed
/// </summary>
public sealed class CustomPropertiesUpdNotAllowedException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomPropertiesUpdNotAllowedException"/> class.
    /// </summary>
    /// <param name="identifier">Identifier of the assessment</param>
    public CustomPropertiesUpdNotAllowedException(IAssessmentIdentifier identifier)
    {
        // Same four keys as the job-not-found error, so callers can read batch, sample, container
        // and assessment type the same way from either exception. No message is passed, so the
        // base default message is used.
        Details.Add(ErrorMetadata.PA_JOBDETAIL_BATCHID, identifier.BatchId);
        Details.Add(ErrorMetadata.PA_JOBDETAIL_SAMPLEID, identifier.SampleId);
        Details.Add(ErrorMetadata.PA_JOBDETAIL_CONTAINERTYPE, identifier.AssessmentContainerType.ToString() ?? string.Empty);
        Details.Add(ErrorMetadata.PA_JOBDETAIL_ASSESSMENTTYPE, identifier.AssessmentType.ToString() ?? string.Empty);
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.CustomPropertiesUpdNotAllowed.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.CustomPropertiesUpdNotAllowed.Title;
}
