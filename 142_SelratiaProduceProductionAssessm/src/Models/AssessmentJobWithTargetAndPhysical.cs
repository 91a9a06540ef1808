/*
 * Extends a job with a target by adding a physical sample and its evaluations, all held in
 * read-only properties. Every constructor ends in the six-argument one, which stores each value as
 * given.
 */
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobWithTargetAndPhysical : IAssessmentJobWithTargetAndPhysical
{
    /// <summary>
    /// Builds this stage from a job with a target. The identifier, properties and target come from
    /// job, while the physical sample, evaluations and status come from the arguments, so the job's
    /// own status is replaced rather than carried over.
    /// </summary>
    public AssessmentJobWithTargetAndPhysical(IAssessmentJobWithTarget job, 
        IAssessmentPhysical physical,
        IReadOnlyCollection<IAssessmentSampleEvaluation> physicalEvaluations,
        IAssessmentStatus status): this(
        job.Identifier, job.Properties, job.Target, physical, physicalEvaluations, status)
    {
        
    }

    /// <summary>
    /// Copies all six values from another job of the same shape. The new object shares the same
    /// references, including the evaluations collection.
    /// </summary>
    public AssessmentJobWithTargetAndPhysical(IAssessmentJobWithTargetAndPhysical job): this(
        job.Identifier, job.Properties, job.Target, job.Physical, job.PhysicalEvaluations, job.Status)
    {
        
    }
    
    public AssessmentJobWithTargetAndPhysical(IAssessmentIdentifier identifier,
        IAssessmentJobProperties properties,
        IAssessmentTarget target,
        IAssessmentPhysical physical,
        IReadOnlyCollection<IAssessmentSampleEvaluation> physicalEvaluations,
        IAssessmentStatus status)
    {
        Identifier = identifier;
        Properties = properties;
        Target = target;
        Physical = physical;
        PhysicalEvaluations = physicalEvaluations;
        Status = status;
    }

    public IAssessmentIdentifier Identifier { get; }
    public IAssessmentJobProperties Properties { get; }
    public IAssessmentTarget Target { get; }
    public IAssessmentPhysical Physical { get; }
    public IReadOnlyCollection<IAssessmentSampleEvaluation> PhysicalEvaluations { get; }
    public IAssessmentStatus Status { get; }
}
