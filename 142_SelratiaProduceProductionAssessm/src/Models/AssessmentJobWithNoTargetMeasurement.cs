/*
 * Bundles an identifier, job properties and a status for a job that holds no target. The
 * constructor stores each argument as given, without checks, and none can be reassigned.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobWithNoTargetMeasurement : IAssessmentJobWithNoTargetMeasurement
{
    public AssessmentJobWithNoTargetMeasurement(IAssessmentIdentifier identifier,
        IAssessmentJobProperties properties,
        IAssessmentStatus status)
    {
        Identifier = identifier;
        Properties = properties;
        Status = status;
    }

    public IAssessmentIdentifier Identifier { get; }
    public IAssessmentJobProperties Properties { get; }
    public IAssessmentStatus Status { get; }
}
