namespace Selratia.Computation.Numerics.LinearRegression;

/// <summary>
/// Weighted linear least squares: finds the coefficients C that minimise
/// sum_i W[i] * (Y[i] - sum_j C[j] * X[j, i])^2. X holds one row per linear term and one column
/// per data point. The result stays in the static C until the next call.
/// </summary>
public static class LinearRegression
{
    /// <summary>
    /// Coefficients of the last fit, one per row of X.
    /// </summary>
    public static double[] C { get; private set; } = new double[0];

    /// <summary>
    /// Solves the normal equations (X W X^T) C = X W Y by Gaussian elimination with partial
    /// pivoting. Returns false, with C set to NaN, when there are fewer points than terms or the
    /// normal matrix is singular.
    /// </summary>
    public static bool Regress(double[] Y, double[,] X, double[] W)
    {
        int terms = X.GetLength(0);
        int points = Y.Length;
        var c = new double[terms];
        C = c;
        if (points < terms)
        {
            for (int j = 0; j < terms; j++) c[j] = double.NaN;
            return false;
        }

        // Augmented normal matrix [V | B].
        var v = new double[terms, terms + 1];
        for (int j = 0; j < terms; j++)
        {
            for (int k = 0; k < terms; k++)
            {
                double sum = 0;
                for (int i = 0; i < points; i++)
                    sum += W[i] * X[j, i] * X[k, i];
                v[j, k] = sum;
            }
            double b = 0;
            for (int i = 0; i < points; i++)
                b += W[i] * X[j, i] * Y[i];
            v[j, terms] = b;
        }

        for (int col = 0; col < terms; col++)
        {
            int pivot = col;
            for (int row = col + 1; row < terms; row++)
                if (Math.Abs(v[row, col]) > Math.Abs(v[pivot, col]))
                    pivot = row;
            if (Math.Abs(v[pivot, col]) < 1e-300)
            {
                for (int j = 0; j < terms; j++) c[j] = double.NaN;
                return false;
            }
            if (pivot != col)
                for (int k = col; k <= terms; k++)
                    (v[col, k], v[pivot, k]) = (v[pivot, k], v[col, k]);
            for (int row = col + 1; row < terms; row++)
            {
                double factor = v[row, col] / v[col, col];
                for (int k = col; k <= terms; k++)
                    v[row, k] -= factor * v[col, k];
            }
        }

        for (int j = terms - 1; j >= 0; j--)
        {
            double sum = v[j, terms];
            for (int k = j + 1; k < terms; k++)
                sum -= v[j, k] * c[k];
            c[j] = sum / v[j, j];
        }
        return true;
    }
}
