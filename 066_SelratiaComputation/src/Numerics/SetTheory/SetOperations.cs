/*
 * Builds the Cartesian product of two lists as an array of pairs, and checks whether one
 * collection holds every element of another.
 */
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.SetTheory;

public class SetOperations:ISetOperations
{

    public Tuple<T1, T2>[] CartesianProduct<T1, T2>(IList<T1> set1, IList<T2> set2)
    {
        var set1Count= set1.Count;
        var set2Count = set2.Count;
        var resultArray = new Tuple<T1, T2>[set1Count * set2Count];
        var i = 0L; // index in the cartesian product array
        // The product is filled row by row, so each element of set1 is paired with all of set2
        // before the next one starts. Example: {a, b} × {1, 2} gives (a,1), (a,2), (b,1), (b,2).
        foreach (var element1 in set1)
        {
            foreach (var element2 in set2)
            {
                resultArray[i] = new Tuple<T1, T2>(element1, element2);
                i++;
            }
        }
        return resultArray;
    }

    public bool ContainsSubCombi<T>(ICollection<T> combi, ICollection<T> subCombi)
    {
        var contains = true;
        foreach (var element in subCombi)
        {
            // Every element of subCombi is checked and the loop never exits early. An empty
            // subCombi gives true, and a duplicate element is simply checked again.
            contains &= combi.Contains(element);
        }
        return contains;
    }
}
