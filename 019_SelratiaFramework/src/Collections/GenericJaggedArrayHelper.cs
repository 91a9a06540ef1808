/*
 * Deep-copies jagged arrays of double, float, int or long: the public overloads all route to one
 * private generic copier that allocates every row anew.
 */
using System.Collections.Generic;

namespace Selratia.Framework.Collections;

public static class GenericJaggedArrayHelper
{
    public static double[][] Copy(double[][] input) => Copy<double>(input);

    public static float[][] Copy(float[][] input) => Copy<float>(input);

    public static int[][] Copy(int[][] input) => Copy<int>(input);

    public static long[][] Copy(long[][] input) => Copy<long>(input);

    private static T[][] Copy<T>(IReadOnlyList<T[]> input)
    {
        var doubles = new T[input.Count][];
        for (var index1 = 0; index1 < doubles.Length; ++index1)
        {
            // Each copied row keeps the length of its source row, so ragged input stays ragged; a
            // null input or a null row throws NullReferenceException.
            doubles[index1] = new T[input[index1].Length];
            for (var index2 = 0; index2 < doubles[index1].Length; ++index2)
            {
                doubles[index1][index2] = input[index1][index2];
            }
        }

        return doubles;
    }
}
