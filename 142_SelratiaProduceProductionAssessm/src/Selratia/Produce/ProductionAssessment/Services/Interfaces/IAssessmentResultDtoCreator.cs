namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Responsible for creating a dto for sample assessment result.
/// </summary>
public interface IAssessmentResultDtoCreator
{
    /// <summary>
    /// Builds the data to return for a sample assessment using no correction.
    /// </summary>
    /// <param name="job">The job.</param>
    /// <returns>A dto representing the assessment result</returns>
    AssessmentResultDto BuildWithoutCorrection(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted job);

    /// <summary>
    /// Builds the data to return for a sample assessment using correction.
    /// </summary>
    /// <param name="job">The job.</param>
    /// <returns>A dto representing the assessment result</returns>
    AssessmentResultDto BuildWithCorrection(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted job);
}
