/*
 * Adds a typed Value; the covariant T lets an attribute typed by a reference type be used through
 * a base type.
 */
namespace Selratia.Domain.Attributes;

public interface IAttributeCoreTyped<out T> : IAttributeCore
{
    T Value { get; }
}
