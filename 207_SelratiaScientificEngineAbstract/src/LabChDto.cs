namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// A color represented in L*a*b* (Lab) and cylindrical (LCh) coordinates, typically measured
    /// under a specific illuminant and observer configuration.
    /// </summary>
    /// <param name="L">Lightness: 0 (black) to 100 (white).</param>
    /// <param name="a">Green–red axis: negative = green, positive = red.</param>
    /// <param name="b">Blue–yellow axis: negative = blue, positive = yellow.</param>
    /// <param name="C">Chroma: √(a² + b²). Represents colorfulness.</param>
    /// <param name="h">Hue angle in degrees [0, 360).</param>
    public record LabChDto(double L, double a, double b, double C, double h);
}
