namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

using System.Collections.Generic;

/// <summary>
/// Represents spectral data that contains measurements over white and over black substrates.
/// </summary>
public interface IAssessmentSpectralDataOverWhiteAndOverBlack : IAssessmentSpectralDataOverWhite
{
    /// <summary>
    /// Gets the spectra measured over a black substrate.
    /// </summary>
    IReadOnlyCollection<IReadOnlyCollection<double>> SpectraOverBlack { get; }

    /// <summary>
    /// Gets the measurement condition used over black.
    /// </summary>
    IAssessmentFactsCondition ConditionOverBlack { get; }

    /// <summary>
    /// Gets the opacity or contrast (if applicable).
    /// </summary>
    double? Contrast { get; }
}
