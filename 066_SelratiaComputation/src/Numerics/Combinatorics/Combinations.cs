using Selratia.Computation.Numerics.Functions;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Numerics.Combinatorics;

public class Combinations<T> : ICombinations<T>
{
    public static LinkedList<T>[] Create(IEnumerable<T> set, int k)
    {
        // Duplicates are removed first, so k is checked against the number of distinct items, not
        // the input count.
        LinkedList<T> list = RemoveDuplicates(set);
        long n = list.Count;
        if (k > n)
        {
            throw new Exception("Error in Combinations<T>.Create: k>n.");
        }

        return SubCreate(list, k);
    }

    private static LinkedList<T> RemoveDuplicates(IEnumerable<T> set)
    {
        LinkedList<T> noDuplicatesList = new();
        foreach (T a in set)
        {
            if (!noDuplicatesList.Contains(a))
            {
                noDuplicatesList.AddLast(a);
            }
        }
        return noDuplicatesList;
    }

    private static LinkedList<T>[] SubCreate(ICollection<T> set, int k)
    {
        // The array is sized to exactly C(n,k); the recursion must fill every slot or nulls
        // remain.
        LinkedList<T>[] combinations = new LinkedList<T>[BinomialCoefficient.NChooseK(set.Count, k)];

        if (k == 1)
        {
            long i1 = 0;
            foreach (T item in set)
            {
                combinations[i1] = new();
                combinations[i1].AddFirst(item);
                i1++;
            }
            return combinations;
        }
        else
        {
            // return a list of all combinations of k items in set by calling itself and recursion
            // Create(M,k):list of all subsets of M with size k

            long i = 0;
            // Working copy that shrinks as the outer loop advances, so each subset is produced
            // once with earlier items at the front; e.g. {a,b,c}, k=2 gives ab, ac, bc.
            LinkedList<T> reduced_set = new(set);
            foreach (T a_itemOfSet in set)
            {
                // get a reduced set of all items of set, but without item a_itemOfSet
                // this is used in the recursion below such that no duplicates occur
                reduced_set.Remove(a_itemOfSet);

                // get all possible combinations of reduced set and k-1, put item a_itemOfSet at front
                foreach (LinkedList<T> l in SubCreate(reduced_set, k - 1))
                {
                    // Each recursive call returns fresh lists, so prepending here does not alter
                    // any other combination.
                    l.AddFirst(a_itemOfSet);
                    // and save the combination as a list
                    combinations[i] = l;
                    i++;
                }
            }
            return combinations;
        }
    }

    LinkedList<T>[] ICombinations<T>.Create(IEnumerable<T> set, int k) => Create(set, k);
}
