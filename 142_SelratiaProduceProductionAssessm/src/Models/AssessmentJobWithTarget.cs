/*
 * Joins an identifier, properties, a target and a status into one immutable job. The shorter
 * constructor takes the identifier and properties from a job starter and passes them, with the
 * target and status, to the full constructor, which stores everything unchecked.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobWithTarget : IAssessmentJobWithTarget
{
    public AssessmentJobWithTarget(IAssessmentJobStarter jobStarter, IAssessmentTarget target,
        IAssessmentStatus status) : this(jobStarter.Identifier, jobStarter.Properties, target, status)
    {
    }

    public AssessmentJobWithTarget(IAssessmentIdentifier identifier,
        IAssessmentJobProperties properties,
        IAssessmentTarget target,
        IAssessmentStatus status)
    {
        Identifier = identifier;
        Properties = properties;
        Target = target;
        Status = status;
    }

    public IAssessmentIdentifier Identifier { get; }
    public IAssessmentJobProperties Properties { get; }
    public IAssessmentTarget Target { get; }
    public IAssessmentStatus Status { get; }
}
