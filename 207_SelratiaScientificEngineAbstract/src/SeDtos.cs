namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents a spectrum of reflectance or transmission values.
///
/// <para>
/// A spectrum here is modeled as a 1D ordered array, where each element represents
/// the intensity of the material (e.g., coordinate, ratio, pigment, etc.) in a channel corresponding to a
/// particular wavelength band from shortest to longest (e.g. ultraviolet to infrared).
/// </para>
/// <para>
/// <b>Assumptions</b>
/// <list type="bullet">
/// <item>Bands are defined exogenously (e.g., sensor calibration, simulator setup).</item>
/// <item>The order corresponds to ascending wavelengths.</item>
/// </list>
/// </para>
/// </summary>
/// <param name="spectral_values">
/// Array of values in ascending wavelength order.
/// Each index corresponds to a specific wavelength band.
/// </param>
public record class SpectrumDto(double[] spectral_values);
/// <summary>
/// Represents the fitted spectral results.
/// </summary>
/// <param name="spectrum">The original measured spectrum.</param>
/// <param name="spectrum_fit">The spectrum reconstructed by the regression model.</param>
/// <param name="coordinate">The CIELAB values of the measured spectrum.</param>
/// <param name="coordinate_fit">The CIELAB values of the reconstructed spectrum.</param>
/// <param name="delta">The color difference between measured and fitted spectra.</param>
public record class SpectralFitDto(double[] spectrum, double[] spectrum_fit, LabChDto coordinate, LabChDto coordinate_fit, DeltaDto delta);
