/*
 * Holds an RGB triple as three ints fixed at construction, with no range check.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriRgbDto(int r, int g, int b)
{
    public int R { get; } = r;
    public int G { get; } = g;
    public int B { get; } = b;
}
