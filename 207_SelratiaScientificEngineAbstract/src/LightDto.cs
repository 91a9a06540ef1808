
namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Light configuration for color calculations: wavelength sampling, observer and illuminant.
    /// </summary>
    /// <param name="format">
    /// Wavelength sampling step in nanometers.
    /// </param>
    /// <param name="observer">Standard observer: 2 = CIE 1931 2° or 10 = CIE 1964 10°.</param>
    /// <param name="illuminant">Illuminant definition for color calculations.</param>
    public record LightDto(
        int format,
        int observer,
        IIlluminant illuminant);
}
