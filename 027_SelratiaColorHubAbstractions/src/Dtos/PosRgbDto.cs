/*
 * Holds a color as three settable integers, R, G and B, taken from the constructor.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRgbDto(int r, int g, int b)
{
    public int R { get; set; } = r;
    public int G { get; set; } = g;
    public int B { get; set; } = b;
}
