/*
 * Converts between jagged double[][] and rectangular double[,] arrays, and allocates zero-filled
 * jagged arrays of two or three levels. Every method returns new arrays and copies values, and
 * none changes its input.
 */
namespace Selratia.Framework.Collections;

public class JaggedArrayHelper
{
    /// <summary>
    ///     Erstellt ein zweidimensionales Array mit den Dimensionen
    ///     x und y. In den row Arrays koennen verschiedene Laengen
    ///     vorhanden sein.
    /// </summary>
    /// <param name="x">Anzahl der row Arrays.</param>
    /// <param name="y">Laenge des row Arrays.</param>
    /// <returns>Ein zweidimensionales Array.</returns>
    public static double[][] NewJaggedDoubleArray(int x, int y)
    {
        // Every row gets the same length y and starts zeroed; a negative x or y throws
        // OverflowException.
        var xy = new double[x][];

        for (var i = 0; i < x; i++)
            xy[i] = new double[y];

        return xy;
    }

    /// <summary>
    ///     Erstellt ein jagged Array mit den Werten eines 2D-Arrays.
    /// </summary>
    /// <param name="array">Array</param>
    /// <returns>jagged Array</returns>
    public static double[][] CopyToJaggedDoubleArray(double[,] array)
    {
        // GetLength(0) becomes the number of rows and GetLength(1) the length of each row, so a
        // 2x3 array gives two rows of three.
        var xMax = array.GetLength(0);
        var yMax = array.GetLength(1);
        var result = new double[xMax][];

        for (var i = 0; i < xMax; i++)
        {
            result[i] = new double[yMax];
            for (var j = 0; j < yMax; j++)
            {
                result[i][j] = array[i, j];
            }
        }

        return result;
    }

    /// <summary>
    ///     Erstellt ein Array entsprechend der jagged[][] Struktur und
    ///     somit basierend auf den Werten des uebergebenen jagged[][] Arrays.
    ///     Dabei muessen alle Subarrays die gleiche Dimension haben.
    ///     Ueberprueft wird dies nicht.
    /// </summary>
    public static double[,] CopyToRectangularArray(double[][] jaggedArray)
    {
        // The width comes from the first row only. An empty outer array throws
        // IndexOutOfRangeException here, a shorter later row leaves trailing zeros, and a longer
        // row throws once j passes the width.
        var array = new double[jaggedArray.Length, jaggedArray[0].Length];
        for (var i = 0; i < jaggedArray.Length; i++)
        {
            for (var j = 0; j < jaggedArray[i].Length; j++)
            {
                array[i, j] = jaggedArray[i][j];
            }
        }

        return array;
    }

    /// <summary>
    ///     Erstellt ein dreidimensionales Array mit den Dimensionen
    ///     x,y und z. In den row Arrays koennen verschiedene Laengen
    ///     vorhanden sein.
    /// </summary>
    /// <param name="x">Anzahl der row Arrays.</param>
    /// <param name="y">Laenge der row Arrays.</param>
    /// <param name="z">Laenge der column Arrays.</param>
    /// <returns>Ein ddreidimensionales Array.</returns>
    public static double[][][] NewJagged3DDoubleArray(int x, int y, int z)
    {
        // Builds x blocks of y rows of z zeroed doubles; x=2, y=3, z=4 gives 6 leaf arrays holding
        // 24 values.
        var xyz = new double[x][][];

        for (var i = 0; i < x; i++)
        {
            xyz[i] = new double[y][];

            for (var j = 0; j < y; j++)
                xyz[i][j] = new double[z];
        }

        return xyz;
    }
}
