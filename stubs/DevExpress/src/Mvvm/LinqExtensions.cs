// Stand-in written for this project for DevExpress (DevExpress.Mvvm.Native): the sequence
// helper the parts call.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm.Native;

public static class LinqExtensions
{
    /// <summary>Whether the sequence holds no item or exactly one (a string: at most one character).</summary>
    public static bool IsEmptyOrSingle<T>(this IEnumerable<T> source)
    {
        return !source.Skip(1).Any();
    }
}
