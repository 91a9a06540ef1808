/*
 * Declares dense linear algebra on jagged double[][] matrices and double[] vectors: decomposition
 * and solvers, products, transposes, matrix constructors, copies, norms and ranges.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface ILinAl
{
    /// <summary>
    /// Because the matrix is passed by ref, the method may replace the caller's array reference as
    /// well as overwrite rows in place. The permutations and the determinant come back as out
    /// values next to the bool result.
    /// </summary>
    bool DoLUDecompositionWithColumnPivotingInplace(ref double[][] matrix, out int[] permutations, out double determinant);
    /// <summary>
    /// This consumes the permutations produced by the LU decomposition, so it has to follow that
    /// call for the same matrix. Its vectorY output is the vectorY input of BackwardSubstitution.
    /// </summary>
    bool ForwardSubstitutionWithPermutations(double[][] matrixL, int[] permutations, double[] vectorB, out double[] vectorY);
    bool BackwardSubstitution(double[][] matrixU, double[] vectorY, out double[] vectorX);

    void CheckIfJaggedSquareMatrix(double[][] matrix);

    int[] GetAndCheckMatrixShape(double[][] matrix);

    void DoTransposeOfSquareMatrixInplace(double[][] matrix);

    double[][] Transpose(double[][] matrix);

    /// <summary>
    /// The Times overloads are chosen by argument types: matrix times matrix, matrix times vector,
    /// two vectors giving a single double, and a vector or matrix scaled by a double.
    /// </summary>
    double[][] Times(double[][] matrixA, double[][] matrixB);

    double[] Times(double[][] matrix, double[] vector);

    double Times(double[] vector1, double[] vector2);

    double[] Times(double[] vector, double scalar);

    double[][] Times(double[][] matrix, double scalar);

    double[] ComponentMultiplication(double[] vector1, double[] vector2);

    double[] Solve(double[][] matrix, double[] b);

    bool SolveWithLUWithPivoting(double[][] matrixA, double[] vectorB, out double[] vectorX);

    bool SolveMatrix(double[][] matrixA, double[][] matrixB, out double[][] matrixX);

    bool MatrixInverse(double[][] matrix, out double[][] inverseMatrix);

    double[][] NewIdentityMatrix(int n);

    bool IsMatrixSymmetric(double[][] matrix, double precision);

    bool IsMatrixSpd(double[][] matrix);

    bool CholeskyDecomposition(double[][] matrixA, out double[][] matrixL);

    double[][] NewEmptyMatrix(int n, int m);

    /// <summary>
    /// This is a generic counterpart of the double overload above, taking the same two sizes n and
    /// m but any element type.
    /// </summary>
    TType[][] NewEmptyMatrix<TType>(int n, int m);

    /// <summary>
    /// Creates a new square matrix with constants between main diagonal and upper and lower diagonal (an every other one).
    /// Aij =! 0 if j > i - diagonalConstantCount && j < i + diagonalConstantCount
    /// </summary>
    /// <param name="n">Number of columns/rows in the square matrix.</param>
    /// <param name="constants">Constants in the matrix between the main diagonal.</param>
    double[][] NewMultidiagonalMatrix(int n, double[] constants);

    double[][] GetCopy(double[][] matrix);

    double[] Add(double[] vector1, double[] vector2);

    double EuclideanNormSquared(double[] vector);
    double EuclideanNorm(double[] vector);

    double NormOfPairwiseDifferences(double[] vector1, double[] vector2);
    /// <summary>
    /// This is paired with NormOfPairwiseDifferences, and the pair mirrors the plain and squared
    /// Euclidean norm members above.
    /// </summary>
    double SquaredNormOfPairwiseDifferences(double[] vector1, double[] vector2);

    double[] LinSpace(double min, double max, int numElements);

    int[] RangeCount(int min, int max);
}
