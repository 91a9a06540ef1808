/*
 * Capability interface exposing the number of decimals a context uses.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasDecimals
    {
        int Decimals { get; }
    }
}
