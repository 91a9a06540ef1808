/*
 * Holds red, green and blue components as plain integers, with no range limits applied.
 */
namespace Selratia.BrandAndDesign.Abstractions.Shared;

public class Rgb
{
    public int R { get; set; }
    public int G { get; set; }
    public int B { get; set; }

    public Rgb(int r, int g, int b)
    {
        R = r;
        G = g;
        B = b;
    }
}
