/*
 * Immutable key for one assessment, made of batch, target and sample ids plus assessment and
 * container types. A copy constructor snapshots any IAssessmentIdentifier into this concrete type.
 * ToString defers to ToDisplayString, so interpolation and logging show the same text.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentIdentifier(
    string batchId, string targetId, string sampleId, AssessmentTypeEnum assessmentType, AssessmentContainerTypeEnum assessmentContainerType)
    : IAssessmentIdentifier
{
    /// <summary>
    /// Reads the five values once, so later changes in the source object are not reflected here.
    /// </summary>
    public AssessmentIdentifier(IAssessmentIdentifier identifier)
        : this(identifier.BatchId, identifier.TargetId, identifier.SampleId, identifier.AssessmentType, identifier.AssessmentContainerType)
    {
    }

    public string BatchId { get; } = batchId;
    public string TargetId { get; } = targetId;
    public string SampleId { get; } = sampleId;
    public AssessmentTypeEnum AssessmentType { get; } = assessmentType;
    public AssessmentContainerTypeEnum AssessmentContainerType { get; } = assessmentContainerType;

    public override string ToString()
    {
        return ToDisplayString();
    }

    public string ToDisplayString()
    {
        // TargetId is not printed, so identifiers that differ only by target produce the same
        // text.
        return $"Batch ID: {BatchId}, Sample ID: {SampleId}, Type: {AssessmentType}, Container: {AssessmentContainerType}";
    }
}
