/*
 * Wraps float arrays as COM-visible dual-interface lists that read through a delegate on every
 * call, so a replaced or changed array is seen at once. The two-dimensional list hands out one row
 * list per index, and each row list rebuilds its row from whatever array the delegate returns at
 * the moment it is read.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorvenex.Data.COM
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReadOnlyFloatArrayList
    {
        int Count { get; }

        float GetValue(int index);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFloatArrayList : IReadOnlyFloatArrayList
    {
        void SetValue(int index, float value);
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReadOnlyFloatArray2DList
    {
        int Count { get; }

        IReadOnlyFloatArrayList GetValue(int index);
    }

    /// <summary>
    /// Reads the array the delegate gives each time, so the live array is seen.
    /// </summary>
    public class ReadOnlyFloatArrayList : IReadOnlyFloatArrayList
    {
        private readonly Func<float[]> source;

        public ReadOnlyFloatArrayList(Func<float[]> source)
        {
            this.source = source;
        }

        public int Count => source()?.Length ?? 0;

        /// <summary>
        /// An index outside 0 to Count − 1 throws IndexOutOfRangeException from the array itself.
        /// </summary>
        public float GetValue(int index) => source()[index];
    }

    /// <summary>
    /// One row of the two-dimensional array per index.
    /// </summary>
    public class ReadOnlyFloatArray2DList : IReadOnlyFloatArray2DList
    {
        private readonly Func<float[,]> source;

        public ReadOnlyFloatArray2DList(Func<float[,]> source)
        {
            this.source = source;
        }

        public int Count => source()?.GetLength(0) ?? 0;

        public IReadOnlyFloatArrayList GetValue(int index)
        {
            // The row index is captured but not checked here; it is checked only when the row is
            // read, and each read copies the whole row, so for a 3 x 4 array a read on row 1
            // copies 4 floats and returns the one asked for.
            return new ReadOnlyFloatArrayList(() =>
            {
                var array = source();
                var row = new float[array.GetLength(1)];
                for (int i = 0; i < row.Length; i++)
                    row[i] = array[index, i];
                return row;
            });
        }
    }
}
