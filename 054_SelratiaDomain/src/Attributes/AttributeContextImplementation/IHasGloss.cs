/*
 * Capability interface exposing an optional gloss value, which is null when unavailable.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasGloss
    {
        double? Gloss { get; }
    }
}
