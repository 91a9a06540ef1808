
namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Custom illuminant defined by wavelength-specific spectral weighting factors for each
    /// tristimulus channel (X, Y, Z).
    /// </summary>
    /// <param name="weightsX">Spectral weight array for the X tristimulus channel.</param>
    /// <param name="whitePointX">White-point normalization constant for the X channel.</param>
    /// <param name="weightsY">Spectral weight array for the Y tristimulus channel.</param>
    /// <param name="whitePointY">White-point normalization constant for the Y channel.</param>
    /// <param name="weightsZ">Spectral weight array for the Z tristimulus channel.</param>
    /// <param name="whitePointZ">White-point normalization constant for the Z channel.</param>
    public record TristimulusWeightingFactorsDto
        (double[] weightsX, double whitePointX,
         double[] weightsY, double whitePointY,
         double[] weightsZ, double whitePointZ) : IIlluminant;
}
