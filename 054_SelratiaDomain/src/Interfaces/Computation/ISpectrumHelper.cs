/*
 * Declares spectrum utilities: string and array conversion, format detection and conversion
 * between SpectrumFormat values or to a target length. It also covers integration over a geometry,
 * clipping, averaging and display text. Several conversions come in pairs, one for plain double
 * collections and one for ReadOnlyColibriSpectrum.
 */
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumHelper
{
    /// <summary>
    /// Returns a bool and receives the array that is to be rescaled.
    /// </summary>
    bool RescaleFromHundred(double[] values);

    double[] SpectrumStringToArray(string spectrumString);

    void MakeNonNaN(double[] doubles, double defValue);

    string SpectrumArrayToString(double[] values);

    SpectrumFormat GetSpectrumFormat(double[] data);

    double[] GetXData(double[] y);

    double[] ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, SpectrumFormat sourceFormat, SpectrumFormat targetFormat);

    /// <summary>
    /// This overload takes no source format, unlike the overload above it.
    /// </summary>
    double[] ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, SpectrumFormat targetFormat);

    ReadOnlyColibriSpectrum ConvertSpectrumFormat(ReadOnlyColibriSpectrum yValues, SpectrumFormat targetFormat);

    ReadOnlyColibriSpectrum ConvertSpectrumFormat(ReadOnlyColibriSpectrum yValues, int targetLength);

    double[] ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, int targetLength);

    /// <summary>
    /// Reduces a two-dimensional source array to a one-dimensional result for the given
    /// GeometryType.
    /// </summary>
    double[] IntegrateSpectra(double[,] source, GeometryType geometryType);

    double Clip(double source, SpectrumType spectrumType);

    double[] ConvertSpectrumToNewFormat(double[] spectralData, SpectrumFormat targetSpectrumFormat);

    ReadOnlyColibriSpectrum ConvertSpectrumToNewFormat(ReadOnlyColibriSpectrum spectralData, SpectrumFormat targetSpectrumFormat);

    double[] ConvertColibriSpectrumToNewFormat(double[] spectralData, SpectrumFormat targetSpectrumFormat);

    /// <summary>
    /// Receives the number of decimals and the wavelengths to show, alongside the list of spectra.
    /// </summary>
    string GetDisplayString(IList<double[]> spectra, int decimals, IList<int> desiredWavelengths);

    double[] Average(IList<double[]> spectra);
}
