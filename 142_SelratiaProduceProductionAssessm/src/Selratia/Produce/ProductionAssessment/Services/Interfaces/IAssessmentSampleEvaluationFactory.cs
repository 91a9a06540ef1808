namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using System.Collections.Generic;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a factory for creating sample assessment evaluations.
/// </summary>
public interface IAssessmentSampleEvaluationFactory
{
    /// <summary>
    /// Creates sample assessment evaluations based on the provided assessment job properties.
    /// </summary>
    /// <param name="identifier">The assessment identifier.</param>
    /// <param name="jobProperties">The job properties.</param>
    /// <param name="target">The target for assessment.</param>
    /// <param name="sampleMeasurement">The measurement of the sample.</param>
    /// <returns>A list of sample assessment evaluations.</returns>
    List<IAssessmentSampleEvaluation> Create(IAssessmentIdentifier identifier, IAssessmentJobProperties jobProperties, IAssessmentTarget target, IAssessmentMeasurement sampleMeasurement);

    /// <summary>
    /// Creates sample assessment evaluations based on the provided parameters.
    /// </summary>
    /// <param name="assessmentTypeEnum">The assessment type.</param>
    /// <param name="tolerances">The tolerances.</param>
    /// <param name="passedIndex">The passed index.</param>
    /// <param name="targetMeasurement">The measurement of the target.</param>
    /// <param name="sampleMeasurement">The measurement of the sample.</param>
    /// <returns>A list of sample assessment evaluations.</returns>
    public List<IAssessmentSampleEvaluation> Create(AssessmentTypeEnum assessmentTypeEnum, IReadOnlyCollection<IAssessmentTolerance> tolerances, int passedIndex, IAssessmentMeasurement targetMeasurement, IAssessmentMeasurement sampleMeasurement);
}
