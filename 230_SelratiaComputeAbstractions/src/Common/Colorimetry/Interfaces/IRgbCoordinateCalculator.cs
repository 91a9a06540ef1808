/*
 * Converts CIE coordinates to sRGB or to a second RGB space, and renders RGB colour lists as a
 * preview string; the over-black list is optional and defaults to null.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IRgbCoordinateCalculator
{
    RGBCoordinatesDto SRgbFromXyz(CieCoordinatesDto cieCoordinates);
    RGBCoordinatesDto AdobeRgbFromXyz(CieCoordinatesDto cieCoordinates);

    string ColorPreview(List<RGBCoordinatesDto> colorCoordinates,
        List<RGBCoordinatesDto>? colorCoordinatesOverBlack = null);
}
