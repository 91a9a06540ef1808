/*
 * Capability interface exposing an optional user name, which is null when absent.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasUsername
{
    string? Username { get; }
}
