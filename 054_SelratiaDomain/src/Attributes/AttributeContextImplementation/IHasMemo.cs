/*
 * Capability interface exposing an optional memo text, which is null when absent.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasMemo
{
    string? Memo { get; }
}
