namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a tolerance limit for assessing a sample against a target.
/// </summary>
public interface IAssessmentToleranceLimit
{
    /// <summary>
    /// Gets the index of the sample the tolerance should be applied for.
    /// </summary>
    /// <remarks>For L* this would be 0, for a* 1 and for b* 2. For spectral colors this should be the wavelength.</remarks>
    int Index { get; }

    /// <summary>
    /// Gets the tolerance lower limit.
    /// </summary>
    double Lower { get; }

    /// <summary>
    /// Gets the tolerance upper limit.
    /// </summary>
    double Upper { get; }
}
