namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

using System.Collections.Generic;

/// <summary>
/// Represents spectral data taken over a white substrate.
/// </summary>
public interface IAssessmentSpectralDataOverWhite : IAssessmentSpectralDataBase
{
    /// <summary>
    /// Gets the spectra measured over a white substrate.
    /// </summary>
    IReadOnlyCollection<IReadOnlyCollection<double>> SpectraOverWhite { get; }

    /// <summary>
    /// Gets the measurement condition used over white.
    /// </summary>
    IAssessmentFactsCondition ConditionOverWhite { get; }

    /// <summary>
    /// Gets the 60-degree gloss (if measured).
    /// </summary>
    double? Gloss60 { get; }
}
