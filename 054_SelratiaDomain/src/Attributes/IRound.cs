/*
 * Typed rounding of a value to a given number of decimals.
 */
namespace Selratia.Domain.Attributes
{
    public interface IRound<T> : IRound
    {
        T Round(T value, int decimals);
    }
}
