using System;

namespace Selratia.Computation.Numerics.Matrix
{
    /// <summary>
    /// This class implements some function to work with matricies.
    /// </summary>
    public static class MatrixInvert
    {
        /// <summary>
        /// This function inverts a symmetric matrix
        /// </summary>
        /// <param name="V">The matrix.</param>
        /// <returns>False if not successfull (matrix singular)</returns>
        public static bool SymmetricMatrixInvert(double[,] V)
        {
            // V must be square; n comes from the element count, so 9 elements give n = 3. V is
            // replaced by its inverse in place.
            var n = (int)Math.Sqrt(V.Length);

            // initialize vectors to store the imagionart and real part of the diagonal eigenvector values.
            double[] realDiagonal = new double[n];
            double[] imaginarDiagonal = new double[n];

            // Initialize vectors to store eigenvectors and numerics.
            double[] numerics = new double[n];
            int firstNonZero = 0;

            for (int i = 0; i < n; i++)
            {
                numerics[i] = 1.0;
            }

            // Gauss-Jordan exchange steps on the upper triangle. Each pass pivots on the largest
            // absolute diagonal among rows not yet used, which numerics marks with 1. Example: the
            // 1x1 matrix [4] becomes [0.25].
            for (int i = 0; i < n; i++)
            {
                double eiLarger = 0;
                double abs;

                // get absolut Eigenvector value to find max. Eigenvector value
                for (int j = 0; j < n; j++)
                {
                    abs = Math.Abs(V[j, j]);

                    // if Eigenvector value is larger than the previous max. Eigenvector value and if the corresponding numeric is not zero -> store things
                    if (abs > eiLarger && numerics[j] != 0)
                    {
                        eiLarger = abs;
                        firstNonZero = j;
                    }
                }

                // No nonzero diagonal is left among the unused rows. Returns false with V partly
                // transformed.
                if (eiLarger == 0.0)
                {
                    return false;
                }

                numerics[firstNonZero] = 0;

                // save largest Eigenvector in vector c with the corresponding i for an nonzero numeric. Index stored in firstNonZero.
                imaginarDiagonal[firstNonZero] = 1.0 / V[firstNonZero, firstNonZero];
                realDiagonal[firstNonZero] = 1.0;

                // Reset the Matrix value corresponding to the Eigenvector to 0.
                V[firstNonZero, firstNonZero] = 0;

                // Save matrix elements below Eigenvector in vector b
                if (firstNonZero != 0)
                {
                    for (int j = 0; j < firstNonZero; j++)
                    {
                        realDiagonal[j] = V[j, firstNonZero];

                        // The sign differs between rows already pivoted and rows still open, and
                        // the signs of the result depend on it.
                        if (numerics[j] == 0)
                        {
                            imaginarDiagonal[j] = V[j, firstNonZero] * imaginarDiagonal[firstNonZero];
                        }
                        else
                        {
                            imaginarDiagonal[j] = -V[j, firstNonZero] * imaginarDiagonal[firstNonZero];
                        }

                        // Set matrix column index of Eigenvalue to zero
                        V[j, firstNonZero] = 0;
                    }
                }

                // Save matrix elements right of Eigenvector in vector b
                if (firstNonZero + 1 < n)
                {
                    for (int j = firstNonZero + 1; j < n; j++)
                    {
                        if (numerics[j] != 0)
                        {
                            realDiagonal[j] = V[firstNonZero, j];
                        }
                        else
                        {
                            realDiagonal[j] = -V[firstNonZero, j];
                        }

                        imaginarDiagonal[j] = -V[firstNonZero, j] * imaginarDiagonal[firstNonZero];

                        // Set matrix row index of Eigenvalue to zero
                        V[firstNonZero, j] = 0;
                    }
                }

                // Matrix adjustment
                for (int j = 0; j < n; j++)
                {
                    // Only entries with l >= j are updated, so the lower triangle is meaningless
                    // during elimination.
                    for (int l = j; l < n; l++)
                    {
                        V[j, l] = V[j, l] + (realDiagonal[j] * imaginarDiagonal[l]);
                    }
                }
            }

            // reconstruct transposed matrix
            var startIndex = n;
            // Copies the upper triangle into the lower one, which makes the result symmetric
            // again.
            var numIndex = n - 1;
            for (int i = 1; i < n; i++)
            {
                startIndex = startIndex - 1;
                numIndex = numIndex - 1;

                for (int j = 0; j <= numIndex; j++)
                {
                    V[startIndex, j] = V[j, startIndex];
                }
            }

            return true;
        }
    }
}
