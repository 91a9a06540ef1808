using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if the assessment job could not be found.
/// </summary>
public class AssessmentJobNotFoundException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentJobNotFoundException"/> class.
    /// </summary>
    public AssessmentJobNotFoundException()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentJobNotFoundException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public AssessmentJobNotFoundException(string? message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentJobNotFoundException"/> class.
    /// </summary>
    /// <param name="identifier">Identifier of the assessment</param>
    public AssessmentJobNotFoundException(IAssessmentIdentifier identifier) : base($"Assessment job not found (BatchId: {identifier.BatchId}, SampleId: {identifier.SampleId}, ContainerType: {identifier.AssessmentContainerType}, AssessmentType: {identifier.AssessmentType})")
    {
        // Details is a Dictionary, so Add throws on a repeated key; each of the four keys must be
        // added once. The identifier values are stored as given, and the message above repeats
        // them so the log and the structured details agree.
        Details.Add(ErrorMetadata.PA_JOBDETAIL_BATCHID, identifier.BatchId);
        Details.Add(ErrorMetadata.PA_JOBDETAIL_SAMPLEID, identifier.SampleId);
        // The enum values are stored by name via ToString. The null fallback keeps the value type
        // string even though enum ToString gives a name or number.
        Details.Add(ErrorMetadata.PA_JOBDETAIL_CONTAINERTYPE, identifier.AssessmentContainerType.ToString() ?? string.Empty);
        Details.Add(ErrorMetadata.PA_JOBDETAIL_ASSESSMENTTYPE, identifier.AssessmentType.ToString() ?? string.Empty);
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.AssessmentJobNotFound.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.AssessmentJobNotFound.Title;
}
