/*
 * Declares a generic Cartesian product of two lists as a tuple array, and a check of whether one
 * collection contains a sub-combination.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation.Numerics;

public interface ISetOperations
{
    Tuple<T1, T2>[] CartesianProduct<T1, T2>(IList<T1> set1, IList<T2> set2);
    bool ContainsSubCombi<T>(ICollection<T> combi, ICollection<T> subCombi);
}
