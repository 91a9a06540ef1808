
namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Illuminant specified by a well-known CIE name; the engine resolves weighting factors internally.
    /// </summary>
    /// <param name="name">
    /// Name of a well-known illuminant, e.g. "D65", "A", "F2".
    /// </param>
    public record IlluminantNameDto(string name) : IIlluminant;
}
