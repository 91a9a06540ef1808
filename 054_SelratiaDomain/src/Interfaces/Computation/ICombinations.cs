/*
 * Turns a sequence and an integer k into an array of linked lists.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface ICombinations<T>
{
    LinkedList<T>[] Create(IEnumerable<T> set, int k);
}
