/*
 * Spectrum chart defaults: over-white, over-black and distinct colors all enabled.
 */
namespace Selratia.Domain.Constants;

public static class SpectrumChartSettingsDefault
{
    public const bool ShowOverWhite = true;

    public const bool ShowOverBlack = true;

    public const bool DifferentColors = true;
}
