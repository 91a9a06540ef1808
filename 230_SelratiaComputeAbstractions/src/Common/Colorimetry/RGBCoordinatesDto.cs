/*
 * Holds an RGB colour in 0-255 and packed integer forms plus a gamut flag.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class RGBCoordinatesDto
{
    public RGBCoordinatesDto(double r, double g, double b, bool isOutOfGamut)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        // Math.Round rounds .5 to even: g = 0.5 gives 127.5, which becomes 128.
        IntR = (int)Math.Round(r * 255);
        IntG = (int)Math.Round(g * 255);
        IntB = (int)Math.Round(b * 255);
        // Since + binds tighter than <<, each shift moves the whole running sum, packing 255,
        // IntR, IntG, then IntB byte by byte from the top.
        intRGB = ((255 << 8) + IntR << 8) + IntG << 8;
        intRGB += IntB;
        IsOutOfGamut = isOutOfGamut;
    }

    public int IntB { get; }

    public int IntG { get; }

    public int IntR { get; }

    public int intRGB { get; }

    public bool IsOutOfGamut { get; }

    public double r { get; }

    public double g { get; }

    public double b { get; }
}
