namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Defines methods for retrieving production assessment services.
/// </summary>
public interface IAssessmentProviderService
{
    /// <summary>
    /// Retrieves an instance of the production assessment service for the specified container type.
    /// </summary>
    /// <remarks>Each container type provides access to a distinct assessment service. Ensure that the service
    /// implementation supports the specified container type before use.</remarks>
    /// <param name="assessmentContainerTypeEnum">The type of assessment container for which to obtain the production assessment service. Determines which service
    /// variant is returned.</param>
    /// <returns>An instance of IAssessmentJobService appropriate for the specified assessment container type.</returns>
    IAssessmentJobService GetJobService(AssessmentContainerTypeEnum assessmentContainerTypeEnum);
}
