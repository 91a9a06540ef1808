namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Provides conversion helpers for bandpass-corrected states.
/// </summary>
public static class ProductionAssessmentBandpassCorrectedStateExtensions
{
    /// <summary>
    /// Converts a spectrometer bandpass state into the production assessment domain type.
    /// </summary>
    /// <param name="bandpassCorrectedState">The spectrometer bandpass state.</param>
    /// <returns>The equivalent production assessment state.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the input state is undefined.</exception>
    public static ProductionAssessmentBandpassCorrectedState ConvertToProductionAssessment(
        this Spectrometer.Abstractions.Constants.BandpassCorrectedState bandpassCorrectedState)
    {
        // Values map one-to-one by name, so both enums must keep the same members. Any value
        // outside the three, such as an integer cast, throws ArgumentOutOfRangeException instead
        // of being defaulted.
        return bandpassCorrectedState switch
        {
            Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown => ProductionAssessmentBandpassCorrectedState.Unknown,
            Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected => ProductionAssessmentBandpassCorrectedState.NotCorrected,
            Spectrometer.Abstractions.Constants.BandpassCorrectedState.Corrected => ProductionAssessmentBandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }

    /// <summary>
    /// Converts a production assessment bandpass state into the spectrometer abstraction type.
    /// </summary>
    /// <param name="bandpassCorrectedState">The production assessment bandpass state.</param>
    /// <returns>The equivalent spectrometer bandpass state.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the input state is undefined.</exception>
    public static Spectrometer.Abstractions.Constants.BandpassCorrectedState ConvertToSpectrometer(
        this ProductionAssessmentBandpassCorrectedState bandpassCorrectedState)
    {
        // This is the inverse of ConvertToProductionAssessment, so a round trip returns the
        // original value. An undefined input throws, so a new member must be added in both
        // switches.
        return bandpassCorrectedState switch
        {
            ProductionAssessmentBandpassCorrectedState.Unknown => Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown,
            ProductionAssessmentBandpassCorrectedState.NotCorrected => Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected,
            ProductionAssessmentBandpassCorrectedState.Corrected => Spectrometer.Abstractions.Constants.BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
}
