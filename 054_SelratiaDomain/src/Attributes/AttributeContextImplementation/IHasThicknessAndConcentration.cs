/*
 * Capability interface exposing optional concentration and thickness values, either of which may
 * be null.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasThicknessAndConcentration
    {
        double? Concentration { get; }

        double? Thickness { get; }
    }
}
