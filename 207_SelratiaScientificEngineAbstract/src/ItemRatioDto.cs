/*
 * Pairs one item index with a ratio value.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record ItemRatioDto(int index, double ratio)
    {
        public int index { get; init; } = index;
        public double ratio { get; init; } = ratio;
    }
}
