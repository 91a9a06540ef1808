/*
 * Contract for producing a raw spectral array from CIE coordinates, with a gloss flag.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IArtificialSpectrumBuilder
{
    public double[] GenerateFromCoordinates(CieCoordinatesDto cieCoordinates, bool gloss);
}
