/*
 * Converts a spectral fit: both spectra are copied value by value, and the coordinate, fitted
 * coordinate and delta go through their own ToDto conversions.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SpectralFitToDtoExtension
{
    /// <summary>
    /// Takes the struct by ref, so the call makes no copy of it.
    /// </summary>
    public static SpectralFitDto ToDto(this ref SpectralFit blittableValue)
    {
        return new SpectralFitDto
        (
            spectrum : blittableValue.spectrum.ToDto((ref double x) => x),
            spectrum_fit : blittableValue.spectrum_fit.ToDto((ref double x) => x),
            coordinate : blittableValue.coordinate.ToDto(),
            coordinate_fit : blittableValue.coordinate_fit.ToDto(),
            delta : blittableValue.delta.ToDto()
        );
    }
}
