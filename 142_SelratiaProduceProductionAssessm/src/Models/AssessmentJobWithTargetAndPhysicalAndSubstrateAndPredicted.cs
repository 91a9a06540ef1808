/*
 * Adds a substrate, a predicted result and predicted evaluations to a job that already has a
 * target and physical data, making this the fullest job shape among these models. Both
 * constructors reach the nine-argument one, which assigns each value without checks, so nothing
 * changes after construction.
 */
using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted : IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted
{
    /// <summary>
    /// Advances a job with target and physical data. Its identifier, properties, target, physical
    /// sample and physical evaluations carry over, while the substrate, predicted result, predicted
    /// evaluations and status come from the arguments, so the earlier status is dropped.
    /// </summary>
    public AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        IAssessmentSubstrate substrate,
        IAssessmentPredicted predicted,
        IReadOnlyCollection<IAssessmentSampleEvaluation> predictedEvaluations,
        IAssessmentStatus status): this(assessmentJobWithTargetAndPhysical.Identifier,
        assessmentJobWithTargetAndPhysical.Properties, assessmentJobWithTargetAndPhysical.Target,
        assessmentJobWithTargetAndPhysical.Physical, assessmentJobWithTargetAndPhysical.PhysicalEvaluations, substrate, predicted, predictedEvaluations, status)
    {
        
    }

    public AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(IAssessmentIdentifier identifier,
        IAssessmentJobProperties properties,
        IAssessmentTarget target,
        IAssessmentPhysical physical,
        IReadOnlyCollection<IAssessmentSampleEvaluation> physicalEvaluations,
        IAssessmentSubstrate substrate,
        IAssessmentPredicted predicted,
        IReadOnlyCollection<IAssessmentSampleEvaluation> predictedEvaluations,
        IAssessmentStatus status)
    {
        Identifier = identifier;
        Properties = properties;
        Target = target;
        Physical = physical;
        PhysicalEvaluations = physicalEvaluations;
        Substrate = substrate;
        Predicted = predicted;
        PredictedEvaluations = predictedEvaluations;
        Status = status;
    }

    public IAssessmentIdentifier Identifier { get; }
    public IAssessmentJobProperties Properties { get; }
    public IAssessmentTarget Target { get; }
    public IAssessmentPhysical Physical { get; }
    /// <summary>
    /// Physical and predicted evaluations share one element type and are told apart only by which
    /// property holds them, so they must not be swapped when constructing.
    /// </summary>
    public IReadOnlyCollection<IAssessmentSampleEvaluation> PhysicalEvaluations { get; }
    public IAssessmentSubstrate Substrate { get; }
    public IAssessmentPredicted Predicted { get; }
    public IReadOnlyCollection<IAssessmentSampleEvaluation> PredictedEvaluations { get; }
    public IAssessmentStatus Status { get; }
}
