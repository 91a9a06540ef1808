/*
 * Helpers that parse comma-separated text into arrays and matrices, reshape two-dimensional
 * arrays, and pad, cut and batch sequences, mostly of bytes. LinesToMatrix and the sized
 * CreateRectangularArray overload build their rows and pass them to the list or jagged
 * CreateRectangularArray, which takes the row length from the first row and rejects any other
 * length. The Apply overloads branch on a leading success flag, the tuple shape
 * FilterDeviceService returns. Helpers built on yield run only when enumerated, so their errors
 * also appear then.
 */
using System.Collections;

namespace ElneVia.Helpers;

internal static class GenEx
{
    /// <summary>
    /// Commas and spaces are trimmed only from the ends before splitting, so " 1,2,3, " gives three
    /// fields; an inner empty field as in "1,,2" still reaches the parser as "".
    /// </summary>
    internal static T[] LineToArray<T>(string line, Func<string, T> parser) => line.Trim(' ', ',').Split(',').Select(y => parser(y)).ToArray();

    /// <summary>
    /// Each line becomes one row; lines with different field counts make CreateRectangularArray
    /// throw ArgumentException.
    /// </summary>
    internal static T[,] LinesToMatrix<T>(string[] lines, Func<string, T> parser)
    {
        return ArrayExtensions.CreateRectangularArray<T>(lines.Select(x => x.Trim(' ', ',').Split(','))
            .Select(ys => ys.Select(y => parser(y)).ToArray())
            .ToList());
    }
}

internal static class ArrayExtensions
{
    /// <summary>
    /// A new group starts before each item that meets the criterion, unless the current group is
    /// empty: 1,5,2,6 with x &gt; 4 gives [1], [5,2], [6]. An empty source yields one empty group.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> Chunk<T>(
        this IEnumerable<T> source, Predicate<T> criterion)
    {
        List<T> items = new();
        foreach (T item in source)
        {
            if (criterion(item) && items.Count() > 0)
            {
                yield return items;
                items = new();
            }
            items.Add(item);
        }
        yield return items;
    }
    /// <summary>
    /// Row-major order: element [i, j] lands at i * columns + j, so [1, 2] of a 2x3 array goes to
    /// index 5.
    /// </summary>
    public static T[] Flatten<T>(T[,] input)
    {
        var result = new T[input.GetLength(1) * input.GetLength(0)];
        for (int i = 0; i < input.GetLength(0); ++i)
            for (int j = 0; j < input.GetLength(1); ++j)
                result[i * input.GetLength(1) + j] = input[i, j];
        return result;
    }
    public static T[,] Transpose<T>(this T[,] input)
    {
        var result = new T[input.GetLength(1), input.GetLength(0)];
        for (int i = 0; i < input.GetLength(0); ++i)
            for (int j = 0; j < input.GetLength(1); ++j)
                result[j, i] = input[i, j];
        return result;
    }
    /// <summary>
    /// Builds a 1 x n row and transposes it, giving an n x 1 column.
    /// </summary>
    public static T[,] CreateRectangularArray<T>(T[] array) => CreateRectangularArray<T>(new List<T[]> { array }).Transpose();
    public static T[,] CreateRectangularArray<T>(IList<T[]> arrays)
    {
        // An empty list fails on this index before any row is checked.
        int minorLength = arrays[0].Length;
        T[,] matrix = new T[arrays.Count, minorLength];
        for (int i = 0; i < arrays.Count; i++)
        {
            var row = arrays[i];
            if (row.Length != minorLength)
            {
                throw new ArgumentException("All arrays must be the same length");
            }
            for (int j = 0; j < minorLength; j++)
            {
                matrix[i, j] = row[j];
            }
        }
        return matrix;
    }
    public static T[,] CreateRectangularArray<T>(this T[][] arrays)
    {
        int minorLength = arrays[0].Length;
        T[,] matrix = new T[arrays.Length, minorLength];
        for (int i = 0; i < arrays.Length; i++)
        {
            var row = arrays[i];
            if (row.Length != minorLength)
            {
                throw new ArgumentException("All arrays must be the same length");
            }
            for (int j = 0; j < minorLength; j++)
            {
                matrix[i, j] = row[j];
            }
        }
        return matrix;
    }
    /// <summary>
    /// Rows come from Batch with minorLength items each; a shorter last batch, such as 7 items with
    /// minorLength 3 giving 3, 3, 1, makes the jagged overload throw ArgumentException.
    /// </summary>
    public static T[,] CreateRectangularArray<T>(this T[] array, int majorLength, int minorLength)
    {
        return LinqExtensions.Batch(array, minorLength).Select(
            x => x.ToArray()
            ).ToArray().CreateRectangularArray<T>();
    }
}

internal static class TupleExtensions
{
    internal static TResult Apply<T1, TResult>(this Tuple<bool, T1> input, Func<T1, TResult> success, Func<TResult> failure) => input.Item1 ? success(input.Item2) : failure();
    internal static TResult Apply<T1, T2, TResult>(this Tuple<bool, T1, T2> input, Func<T1, T2, TResult> success, Func<TResult> failure) => input.Item1 ? success(input.Item2, input.Item3) : failure();
}

internal static class LinqExtensions
{
    public static IEnumerable<byte> Absorb(this IEnumerable<byte> input, Func<IEnumerable<byte>, IEnumerable<byte>> func) => func(input);
    /// <summary>
    /// Keeps the first size bytes when too long, or pads at the front when too short: [1,2] with
    /// size 4 gives [0,0,1,2].
    /// </summary>
    public static IEnumerable<byte> MakeSizePrefixFiller(this IEnumerable<byte> input, int size, byte filler = 0x00) => input.Count() switch
    {
        _ when input.Count() > size => input.Take(size),
        _ when input.Count() < size => Enumerable.Repeat(filler, size - input.Count()).Concat(input),
        _ => input
    };
    /// <summary>
    /// As above, but pads at the end: [1,2] with size 4 gives [1,2,0,0].
    /// </summary>
    public static IEnumerable<byte> MakeSizeAppendFiller(this IEnumerable<byte> input, int size, byte filler = 0x00) => input.Count() switch
    {
        _ when input.Count() > size => input.Take(size),
        _ when input.Count() < size => input.Concat(Enumerable.Repeat(filler, size - input.Count())),
        _ => input
    };
    public static IEnumerable<T> MakeSize<T>(this IEnumerable<T> input, int size)
    {
        if (input.Count() >= size)
            return input.Take(size);

        // Pads with default(T) up to size; longer input is cut to its first size items.
        var padding = Enumerable.Range(0, size - input.Count()).Select(a => default(T));
        return input.Concat(padding);
    }

    public static IEnumerable<T> ToEnumerable<T>(this T b)
    {
        yield return b;
    }

    /// <summary>
    /// Yields 2 bytes for a ushort and 4 for a uint, in BitConverter's byte order, which follows
    /// BitConverter.IsLittleEndian.
    /// </summary>
    public static IEnumerable<byte> ToEnumerable(this ushort v) => BitConverter.GetBytes(v);
    public static IEnumerable<byte> ToEnumerable(this uint v) => BitConverter.GetBytes(v);
    public static IEnumerable<byte> ToEnumerable(this byte b)
    {
        yield return b;
    }

    public static IEnumerable<T[]> ToEnumerableEnumerable<T>(this T b)
    {
        yield return new T[] { b };
    }
    
    /// <summary>
    /// Adds to the given list and returns that same list so calls can be chained.
    /// </summary>
    public static List<T> Append<T>(this List<T> collection, T item)
    {
        collection.Add(item);
        return collection;
    }

    public static List<T> AppendAll<T>(this List<T> collection, List<T> items)
    {
        collection.AddRange(items);
        return collection;
    }

    /// <summary>
    ///     Creates batches of a given size from a source IEnumerable. Returns an IEnumerable of these batches
    /// </summary>    
    public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> collection, int batchSize)
    {
        // Each full list is yielded and replaced, with the remainder yielded last: 7 items in
        // batches of 3 give 3, 3, 1. A batch size of 0 is never reached, so everything lands in
        // one batch.
        var nextbatch = new List<T>(batchSize);

        foreach (T item in collection)
        {
            nextbatch.Add(item);

            if (nextbatch.Count == batchSize)
            {
                yield return nextbatch;
                nextbatch = new List<T>(batchSize);
            }
        }

        if (nextbatch.Count > 0)
            yield return nextbatch;
    }

    public static IEnumerable<IEnumerable<T>> BatchWithEqualSize<T>(this IEnumerable<T> collection, int batchSize, T pad)
    {
        var nextbatch = new List<T>(batchSize);

        foreach (T item in collection)
        {
            nextbatch.Add(item);

            if (nextbatch.Count == batchSize)
            {
                yield return nextbatch;
                nextbatch = new List<T>(batchSize);
            }
        }
        
        if (nextbatch.Count > 0)
        {
            // The last partial batch is filled with pad: 7 items, size 3 and pad 0 end with [g, 0,
            // 0].
            var padCount = batchSize - nextbatch.Count();
            var padding = Enumerable.Repeat(pad, padCount);
            nextbatch.AddRange(padding);
            yield return nextbatch;
        }
    }
}
