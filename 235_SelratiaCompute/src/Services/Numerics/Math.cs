/*
 * Defines a read-only matrix interface indexed by row and column, wrappers that present an array
 * as a row, column or diagonal matrix, a lazy product of two such matrices and a text dump. The
 * wrappers keep the array reference they are given, and MatrixProduct stores only its two operands
 * and computes an entry on each index access. Results therefore follow later changes to the
 * arrays, and nested products recompute inner entries every time.
 */
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selratia.Compute.Services.Numerics;

// Matrix functions for Vectors and Matrices

public interface IMatrix
{

    public double this[int i, int j] { get; }

    int NumRows { get; }
    int NumColumns { get; }

}

public static class MatrixExtensions
{
    /// <summary>
    /// Each entry is written with four significant digits in invariant culture and padded to width
    /// 8. Entries are tab-separated, and every row, the last included, ends with a newline.
    /// </summary>
    public static string Print(this IMatrix m) =>
        string.Concat(Enumerable.Range(0, m.NumRows).Select(i =>
            string.Join("\t", Enumerable.Range(0, m.NumColumns).Select(j =>
                m[i, j].ToString("G4", CultureInfo.InvariantCulture).PadLeft(8))) + "\n"));
}

public class RowVector : IMatrix
{
    private double[] V;

    public RowVector(double[] values) => V = values;

    public double this[int i, int j]
    {
        get
        {
            // Only row 0 exists; column bounds are left to the array access.
            if (i != 0)
                throw new System.ArgumentOutOfRangeException(nameof(i));
            return V[j];
        }
    }
    public int NumRows => 1;
    public int NumColumns => V.Length;
}

public class ColumnVector : IMatrix
{
    private double[] V;
    public ColumnVector(double[] values) => V = values;

    public double this[int i, int j]
    {
        get
        {
            if (j != 0)
                throw new System.ArgumentOutOfRangeException(nameof(j));
            return V[i];
        }
    }
    public int NumRows => V.Length;
    public int NumColumns => 1;
}

public class DiagonalMatrix : IMatrix
{
    private double[] V;

    public DiagonalMatrix(double[] values) => V = values;
    public double this[int i, int j]
    {
        get
        {
            if (i < 0 || i >= V.Length)
                throw new System.ArgumentOutOfRangeException(nameof(i));
            if (j < 0 || j >= V.Length)
                throw new System.ArgumentOutOfRangeException(nameof(j));
            if (i != j)
                return 0.0;
            return V[i];
        }
    }
    public int NumRows => V.Length;
    public int NumColumns => V.Length;
}

public class MatrixProduct : IMatrix
{
    private IMatrix left, right;
    public MatrixProduct(IMatrix left, IMatrix right)
    {
        this.left = left;
        this.right = right;
    }
    public double this[int i, int j]
    {
        get
        {
            // Entry (i, j) is the dot product of row i of left and column j of right, summed
            // through Sum.SumOrdered. left.NumColumns sets how many products are taken, so right
            // needs at least that many rows.
            return Sum.SumOrdered(Enumerable.Range(0, left.NumColumns)
                .Select(k => left[i, k] * right[k, j]));
        }
    }
    public int NumRows => left.NumRows;
    public int NumColumns => right.NumColumns;
}
