/*
 * Read-only attribute value whose T is covariant, so an IAttribute<string> can be used as an
 * IAttribute<object>.
 */
namespace Selratia.Domain.Interfaces.Domain;

public interface IAttribute<out T>
{
    T Value { get; }
}
