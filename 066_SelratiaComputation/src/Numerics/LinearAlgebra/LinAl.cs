/*
 * Supplies dense linear algebra on jagged double arrays: shape checks, products, transposes,
 * norms, grid builders and linear solves. Solving runs in three stages that share one packed
 * factor matrix. The LU step overwrites a copy of A with unit-lower multipliers below the diagonal
 * and U on and above it, recording row swaps. Forward substitution applies those swaps to the
 * right-hand side and solves with the lower part, and backward substitution solves with the upper
 * part. SolveMatrix and MatrixInverse factor once and repeat the substitutions per column.
 */
using ApplicationException = System.ApplicationException;

namespace Selratia.Computation.Numerics.LinearAlgebra
{
	public class LinAl : Domain.Interfaces.Computation.ILinAl
	{
		/// <summary>
		/// Factors the matrix in place into packed L and U with scaled partial pivoting. It returns
		/// false if the matrix is not square or a pivot is zero, leaving the array partly factored;
		/// rows of unequal length throw instead. permutations[k] is the row swapped into position k
		/// at step k, not a full permutation, and the last entry is never set.
		/// </summary>
		public static bool DoLUDecompositionWithColumnPivotingInplace(ref double[][] matrix, out int[] permutations, out double determinant)
		{
			determinant = 1;

			var shape = GetAndCheckMatrixShape(matrix);
			var n = shape[0];

			permutations = new int[n];

			try
			{
				CheckIfJaggedSquareMatrix(matrix);
			}
			catch (ApplicationException)
			{
				return false;
			}

			for (var k = 0; k < n - 1; ++k)
			{
				var pivot = 0.0;

				permutations[k] = 0;

				// For scaled pivoting, each candidate row's entry in column k is divided by the
				// row's absolute sum over columns k..n-1, and the largest ratio wins, the first
				// one on ties. An all-zero row gives 0/0 = NaN, which never compares greater, so
				// it is never chosen.
				for (var r = k; r < n; ++r)
				{
					var rowNorm = 0.0;

					for (var j = k; j < n; ++j)
						rowNorm += Math.Abs(matrix[r][j]);

					var currentRatio = Math.Abs(matrix[r][k]) / rowNorm;

					if (currentRatio > pivot)
					{
						pivot = currentRatio;
						permutations[k] = r;
					}
				}

				// double.Epsilon is the smallest positive double, so this is in effect a test for
				// a column whose candidate entries are all zero.
				if (pivot <= double.Epsilon)
					return false;

				// The whole row moves, including multipliers already stored left of column k, so L
				// stays consistent with the swap order. Each swap flips the determinant's sign.
				if (permutations[k] != k)
				{
					determinant = -determinant;

					for (var j = 0; j < n; ++j)
					{
						var temp = matrix[k][j];
						matrix[k][j] = matrix[permutations[k]][j];
						matrix[permutations[k]][j] = temp;
					}
				}

				// The determinant accumulates as the product of the pivots times the swap signs.
				determinant = determinant * matrix[k][k];

				// For example, [[1,2],[3,4]] swaps rows because 3/7 beats 1/3. It stores 1/3 below
				// the pivot 3 and leaves U[1][1] = 2-4/3 = 2/3, so the determinant ends at
				// -3*(2/3) = -2.
				for (var i = k + 1; i < n; ++i)
				{
					matrix[i][k] = matrix[i][k] / matrix[k][k];

					for (var j = k + 1; j < n; ++j)
						matrix[i][j] = matrix[i][j] - matrix[i][k] * matrix[k][j];
				}
			}

			determinant = determinant * matrix[n - 1][n - 1];

			// The last pivot is never chosen in the loop, so it is tested here; for n=1 this is
			// the only test.
			if (Math.Abs(matrix[n - 1][n - 1]) <= double.Epsilon)
				return false;

			return true;
		}

		/// <summary>
		/// On a size mismatch this returns false before touching anything. Otherwise it reorders
		/// vectorB in place with the recorded swaps and solves L·y = b with an implied unit
		/// diagonal. It reads only entries below the diagonal, so the packed LU matrix can be
		/// passed directly. A ragged matrixL throws.
		/// </summary>
		public static bool ForwardSubstitutionWithPermutations(double[][] matrixL, int[] permutations, double[] vectorB, out double[] vectorY)
		{
			var n = vectorB.Length;
			var shape = GetAndCheckMatrixShape(matrixL);

			vectorY = new double[n];

			if (n != permutations.Length || n != shape[0] || shape[0] != shape[1])
				return false;

			// The swaps must replay in the same increasing order as during factoring; the unset
			// last entry is skipped.
			for (var index = 0; index < n - 1; ++index)
			{
				if (permutations[index] != index)
				{
					var temp = vectorB[index];
					vectorB[index] = vectorB[permutations[index]];
					vectorB[permutations[index]] = temp;
				}
			}

			for (var k = 0; k < n; ++k)
			{
				vectorY[k] = vectorB[k];

				for (var j = 0; j < k; ++j)
				{
					vectorY[k] = vectorY[k] - matrixL[k][j] * vectorY[j];
				}
			}

			return true;
		}

		/// <summary>
		/// Solves U·x = y from the last row upward, reading only the diagonal and above, so the
		/// packed LU matrix works here too. A zero diagonal entry yields infinity or NaN rather
		/// than false.
		/// </summary>
		public static bool BackwardSubstitution(double[][] matrixU, double[] vectorY, out double[] vectorX)
		{
			var n = vectorY.Length;
			vectorX = new double[n];

			var shape = GetAndCheckMatrixShape(matrixU);

			if (n != shape[0] || shape[0] != shape[1])
				return false;

			for (var k = n - 1; k >= 0; --k)
			{
				var spalte = vectorY[k];

				for (var j = k + 1; j < n; ++j)
					spalte = spalte - matrixU[k][j] * vectorX[j];

				vectorX[k] = spalte / matrixU[k][k];
			}

			return true;
		}

		/// <summary>
		/// Accepts an empty outer array; any row whose length differs from the row count throws.
		/// </summary>
		public static void CheckIfJaggedSquareMatrix(double[][] matrix)
		{
			var n = matrix.Length;

			for (var i = 0; i < n; ++i)
				if (n != matrix[i].Length)
					throw new ApplicationException("Error in LinAl, not a jagged square matrix.");
		}

		/// <summary>
		/// Returns [rows, columns], with the column count taken from row 0. An empty outer array
		/// throws IndexOutOfRangeException there, and ragged rows throw ApplicationException.
		/// </summary>
		public static int[] GetAndCheckMatrixShape(double[][] matrix)
		{
			var n = matrix.Length;
			var m = matrix[0].Length;

			for (var i = 1; i < n; ++i)
				if (matrix[i].Length != m)
					throw new ApplicationException("Error in GetAndCheckMatrixShape, wrong shape.");

			return [n, m];
		}

		/// <summary>
		/// Swaps each entry above the diagonal with its mirror, so each pair moves once.
		/// </summary>
		public static void DoTransposeOfSquareMatrixInplace(double[][] matrix)
		{
			CheckIfJaggedSquareMatrix(matrix);

			var n = matrix.Length;

			for (var i = 0; i < n - 1; ++i)
				for (var j = i + 1; j < n; ++j)
				{
					var temp = matrix[i][j];
					matrix[i][j] = matrix[j][i];
					matrix[j][i] = temp;
				}
		}

		public static double[][] Transpose(double[][] matrix)
		{
			var shape = GetAndCheckMatrixShape(matrix);
			var n = shape[0];
			var m = shape[1];

			var result = new double[m][];
			for (var k = 0; k < m; ++k)
				result[k] = new double[n];

			for (var i = 0; i < n; ++i)
			{
				for (var j = 0; j < m; ++j)
				{
					result[j][i] = matrix[i][j];
				}
			}
			return result;
		}

		/// <summary>
		/// An n×m by m×p product gives n×p. Each column of B is copied into a contiguous array once
		/// and reused for every row of A.
		/// </summary>
		public static double[][] Times(double[][] matrixA, double[][] matrixB)
		{
			var shapeA = GetAndCheckMatrixShape(matrixA);
			var shapeB = GetAndCheckMatrixShape(matrixB);

			var n = shapeA[0];
			var m = shapeA[1];

			var rowsB = shapeB[0];

			if (m != rowsB)
				throw new ApplicationException("Error in Times(matrixA, matrixB), wrong shape for a multiplication.");
			
			var p = shapeB[1];

			var output = new double[n][];
			for (var i = 0; i < n; ++i)
				output[i] = new double[p];

			for (var k = 0; k < p; ++k)
			{
				var spalteB = new double[m];
				for (var i = 0; i < m; ++i)
				{
					spalteB[i] = matrixB[i][k];
				}

				for (var j = 0; j < n; ++j)
				{
					var zeileA = matrixA[j];
					var value = 0.0;

					for (var l = 0; l < m; ++l)
						value += zeileA[l] * spalteB[l];

					output[j][k] = value;
				}
			}
			return output;
		}

		public static double[] Times(double[][] matrix, double[] vector)
		{
			var size = GetAndCheckMatrixShape(matrix);
			var n = size[0];
			var m = size[1];

			if (vector.Length != m)
				throw new ApplicationException("Error in Times(matrix,vector), wrong shape.");

			var output = new double[n];
			for (var i = 0; i < n; ++i)
				output[i] = Times(matrix[i], vector);

			return output;
		}

		public static double Times(double[] vector1, double[] vector2)
		{
			var n = vector1.Length;

			if (vector2.Length != n)
				throw new ApplicationException("Error in Times(vector1,vector2), wrong shape.");

			var result = 0.0;
			for (var i = 0; i < n; ++i)
				result += vector1[i] * vector2[i];

			return result;
		}

		public static double[] Times(double[] vector, double scalar)
		{
			var n = vector.Length;
			var result = new double[n];

			for (var i = 0; i < n; ++i)
				result[i] = vector[i] * scalar;

			return result;
		}

		/// <summary>
		/// Every row is sized from row 0, without a shape check.
		/// </summary>
		public static double[][] Times(double[][] matrix, double scalar)
		{
			var result = NewEmptyMatrix(matrix.Length, matrix[0].Length);

			for (var i = 0; i < matrix.Length; i++)
				for (var j = 0; j < matrix[0].Length; j++)
				{
					result[i][j] = matrix[i][j] * scalar;
				}

			return result;
		}

		public static void TimesInPlace(double[] vector, double scalar)
		{
			var n = vector.Length;

			for (var i = 0; i < n; ++i)
				vector[i] = vector[i] * scalar;
		}

		public static double[] ComponentMultiplication(double[] vector1, double[] vector2)
		{
			var n = vector1.Length;

			if (vector2.Length != n)
				throw new ApplicationException("Error in ComponentMultiplication, wrong shape.");

			var result = new double[n];
			for (var i = 0; i < n; ++i)
				result[i] = vector1[i] * vector2[i];

			return result;
		}

		/// <summary>
		/// Throws where SolveWithLUWithPivoting would return false.
		/// </summary>
		public static double[] Solve(double[][] matrix, double[] b)
		{
			var success = SolveWithLUWithPivoting(matrix, b, out var vectorX);

			if (!success)
				throw new ApplicationException("Solve failed.");

			return vectorX;
		}

		/// <summary>
		/// The non-short-circuit &amp; makes the later stages still run after a failure, and
		/// vectorX is meaningless when false is returned. matrixA is copied and left unchanged.
		/// vectorB is handed to forward substitution, so its entries are reordered by the row
		/// swaps.
		/// </summary>
		public static bool SolveWithLUWithPivoting(double[][] matrixA, double[] vectorB, out double[] vectorX)
		{
			var matrixWork = GetCopy(matrixA);

			var success = DoLUDecompositionWithColumnPivotingInplace(ref matrixWork, out var permutations, out _);

			var matrixL = GetCopy(matrixWork);
			success = success & ForwardSubstitutionWithPermutations(matrixL, permutations, vectorB, out var vectorY);

			var matrixU = GetCopy(matrixWork);
			success = success & BackwardSubstitution(matrixU, vectorY, out vectorX);

			return success;
		}

		/// <summary>
		/// Checks that A is square and that B has as many rows, factors A once, then solves for
		/// each column of B.
		/// </summary>
		public static bool SolveMatrix(double[][] matrixA, double[][] matrixB, out double[][] matrixX)
		{
			var shapeA = GetAndCheckMatrixShape(matrixA);
			var nA = shapeA[0];

			if (nA != shapeA[1])
				throw new ApplicationException("Error in Solve(double[][] matrixA, double[][] matrixB), matrixA not square matrix.");

			var shapeB = GetAndCheckMatrixShape(matrixB);

			if (shapeB[0] != nA)
				throw new ApplicationException(
					"Error in Solve(double[][] matrixA, double[][] matrixB), matrixB has not n rows.");

			var c = shapeB[1];

			var matrixWork = GetCopy(matrixA);

			bool success;
			int[] permutations;

			double determinant;

			//LU Factorization

			success = DoLUDecompositionWithColumnPivotingInplace(ref matrixWork, out permutations, out determinant);

			double[] bWork;
			var x = NewEmptyMatrix(c, nA);

			// Transposing turns B's columns into rows in new arrays, so the in-place swaps in
			// forward substitution leave matrixB unchanged. Each solution is stored as row k of x.
			var matrixBTransposed = Transpose(matrixB);

			for (var k = 0; k < c; k++)
			{
				var b = matrixBTransposed[k];
				success = success & ForwardSubstitutionWithPermutations(GetCopy(matrixWork), permutations, b, out bWork);

				success = success & BackwardSubstitution(GetCopy(matrixWork), bWork, out var y) & success;
				x[k] = y;
			}

			// x is c×n, so transposing back gives the n×c result.
			matrixX = Transpose(x);
			return success;
		}

		public static bool MatrixInverse(double[][] matrix, out double[][] inverseMatrix)
		{
			var shape = GetAndCheckMatrixShape(matrix);
			var n = shape[0];

			if (n != shape[1])
				throw new ApplicationException("Error in MatrixInverse(double[][] matrix), input not square matrix.");

			var i = NewIdentityMatrix(n);

			return SolveMatrix(matrix, i, out inverseMatrix);
		}

		public static double[][] NewIdentityMatrix(int n)
		{
			var result = NewEmptyMatrix(n, n);

			for (var i = 0; i < n; ++i)
				result[i][i] = 1.0;

			return result;
		}

		/// <summary>
		/// Compares the lower triangle with its mirror using an absolute tolerance; the row count
		/// alone sets the range.
		/// </summary>
		public static bool IsMatrixSymmetric(double[][] matrix, double precision)
		{
			var n = GetAndCheckMatrixShape(matrix)[0];

			for (var r = 0; r < n; ++r)
			{
				for (var c = 0; c <= r; ++c)
				{
					if (Math.Abs(matrix[r][c] - matrix[c][r]) > precision)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// This is true exactly when Cholesky succeeds. Cholesky reads only the diagonal and lower
		/// triangle, so symmetry is assumed rather than checked.
		/// </summary>
		public static bool IsMatrixSpd(double[][] matrix)
		{
			return CholeskyDecomposition(matrix, out _);
		}

		/// <summary>
		/// Builds lower-triangular L with A = L·Lᵀ, using 1-based loop counters offset by one on
		/// every access. For example, [[4,2],[2,3]] gives L00 = 2, L10 = 2/2 = 1 and L11 = √(3-1) =
		/// √2. matrixL is allocated before the square test, so a non-square input returns false
		/// with an n×m zero matrix.
		/// </summary>
		public static bool CholeskyDecomposition(double[][] matrixA, out double[][] matrixL)
		{
			var shape = GetAndCheckMatrixShape(matrixA);

			var n = shape[0];
			var m = shape[1];

			matrixL = NewEmptyMatrix(n, m);

			if (n != m)
				return false;

			try
			{
				for (var r = 1; r <= n; ++r)
				{
					var sum1 = 0.0;

					for (var c = 1; c <= r - 1; ++c)
						sum1 = sum1 + Math.Pow(matrixL[r - 1][c - 1], 2);

					// A negative radicand means A is not positive definite; Math.Sqrt then returns
					// NaN, which the next check turns into false.
					matrixL[r - 1][r - 1] = Math.Sqrt(matrixA[r - 1][r - 1] - sum1);

					if (double.IsNaN(matrixL[r - 1][r - 1]))
						return false;

					for (var idx = r + 1; idx <= n; ++idx)
					{
						var sum4 = 0.0;

						for (var y = 1; y <= r - 1; ++y)
							sum4 = sum4 + matrixL[idx - 1][y - 1] * matrixL[r - 1][y - 1];

						// Only NaN is tested, so a zero diagonal entry can yield infinities here
						// instead of an immediate false.
						matrixL[idx - 1][r - 1] = (matrixA[idx - 1][r - 1] - sum4) / matrixL[r - 1][r - 1];

						if (double.IsNaN(matrixL[idx - 1][r - 1]))
							return false;
					}
				}
			}
			catch (Exception)
			{
				// Any exception thrown during the loops, such as an index error, becomes a false
				// result.
				return false;
			}

			return true;
		}

		public static double[][] NewEmptyMatrix(int n, int m)
		{
			return NewEmptyMatrix<double>(n, m);
		}

		/// <summary>
		/// Sizes below 1 throw, so zero-sized matrices cannot be created here.
		/// </summary>
		public static TType[][] NewEmptyMatrix<TType>(int n, int m)
		{
			if (n < 1 || m < 1)
				throw new ApplicationException("Error in NewEmptyIntMatrix(), given matrix size (" + n + "," + m + ") not allowed.");

			var result = new TType[n][];
			for (var i = 0; i < n; ++i)
				result[i] = new TType[m];

			return result;
		}

		/// <summary>
		/// Builds an n×n banded matrix whose constants run from the lowest diagonal to the highest,
		/// with the middle one on the main diagonal and entries clipped at the edges. For example,
		/// n=3 with {1,-2,1} gives [[-2,1,0],[1,-2,1],[0,1,-2]]. The number of constants must be
		/// odd.
		/// </summary>
		public static double[][] NewMultiDiagonalMatrix(int n, double[] constants)
		{
			var size = constants.Length;

			if ((size % 2) == 0)
				throw new ApplicationException("Even number of constants given in NewMultiDiagonalMatrix().");

			if (size < 1)
				throw new ApplicationException("No constants given in NewMultiDiagonalMatrix().");

			var halfSize = size / 2;

			var matrix = NewEmptyMatrix(n, n);

			for (var r = 0; r < n; ++r)
			{
				for (var di = -halfSize; di <= halfSize; ++di)
				{
					var column = r + di;
					if (column >= 0 && column < n)
						matrix[r][column] = constants[halfSize + di];
				}
			}

			return matrix;
		}

		/// <summary>
		/// Makes a deep copy: every row is a new array, so changes to the copy do not reach the
		/// original.
		/// </summary>
		public static double[][] GetCopy(double[][] matrix)
		{
			var shape = GetAndCheckMatrixShape(matrix);
			var n = shape[0];
			var m = shape[1];

			var result = new double[n][];

			for (var i = 0; i < n; ++i)
			{
				result[i] = new double[m];
				for (var j = 0; j < m; ++j)
					result[i][j] = matrix[i][j];
			}

			return result;
		}

		public static double[] Add(double[] vector1, double[] vector2)
		{
			var n = vector1.Length;

			if (n != vector2.Length)
				throw new ApplicationException("Error in Add, vectors don't have the same length.");

			var result = new double[n];

			for (var i = 0; i < n; ++i)
				result[i] = vector1[i] + vector2[i];

			return result;
		}

		public static double EuclideanNormSquared(double[] vector)
		{
			var length = vector.Length;

			var result = 0.0;
			for (var i = 0; i < length; ++i)
				result += vector[i] * vector[i];

			return result;
		}

		public static double EuclideanNorm(double[] vector)
		{
			var result = Math.Sqrt(EuclideanNormSquared(vector));

			return result;
		}

		/// <summary>
		/// Unlike LinearSpace, the last value is computed rather than set, so it may differ from
		/// max by rounding. numElements = 1 divides 0 by 0 and yields {NaN}, while LinSpace(0,1,3)
		/// gives 0, 0.5, 1.
		/// </summary>
		public double[] LinSpace(double min, double max, int numElements)
		{
			var linSpace = new double[numElements];

			for (var i = 0; i < numElements; ++i)
				linSpace[i] = min + ((max - min) * (i * 1.0 / (numElements - 1.0)));

			return linSpace;
		}

		/// <summary>
		/// Returns an inclusive integer range walking from min toward max in steps of 1 in either
		/// direction. RangeCount(5,2) gives 5,4,3,2, and min = max gives {min}.
		/// </summary>
		public int[] RangeCount(int min, int max)
		{
			var diff = max - min;
			var direction = (max - min) > 0 ? 1 : -1;
			var absdiff = diff * direction;

			var result = new int[absdiff + 1];
			for (var i = 0; i < absdiff + 1; ++i)
				result[i] = min + (direction * i);

			return result;
		}

		public static double NormOfPairwiseDifferences(double[] vector1, double[] vector2)
		{
			var differences = PairwiseDifferences(vector1, vector2);
			
			return EuclideanNorm(differences);
		}
		
		public static double SquaredNormOfPairwiseDifferences(double[] vector1, double[] vector2)
		{
			var differences = PairwiseDifferences(vector1, vector2);
			
			return EuclideanNormSquared(differences);
		}

		/// <summary>
		/// Returns vector2 minus vector1 element by element, which the two norm methods above turn
		/// into a Euclidean distance. A length mismatch throws System.Exception, not
		/// ApplicationException.
		/// </summary>
		public static double[] PairwiseDifferences(double[] vector1, double[] vector2)
		{
			if (vector1.Length != vector2.Length)
			{
				throw new Exception("Unequal length of input vectors.");
			}

			var diffs = new double[vector1.Length];

			for (var i = 0; i < diffs.Length; i++)
			{
				diffs[i] = vector2[i] - vector1[i];
			}

			return diffs;
		}

		/// <summary>
		/// The explicit interface members below only forward to the matching static methods, so
		/// both entry points behave the same.
		/// </summary>
		bool Domain.Interfaces.Computation.ILinAl.ForwardSubstitutionWithPermutations(double[][] matrixL, int[] permutations, double[] vectorB,
			out double[] vectorY)
		{
			return ForwardSubstitutionWithPermutations(matrixL, permutations, vectorB, out vectorY);
		}

		bool Domain.Interfaces.Computation.ILinAl.BackwardSubstitution(double[][] matrixU, double[] vectorY, out double[] vectorX)
		{
			return BackwardSubstitution(matrixU, vectorY, out vectorX);
		}

		void Domain.Interfaces.Computation.ILinAl.CheckIfJaggedSquareMatrix(double[][] matrix)
		{
			CheckIfJaggedSquareMatrix(matrix);
		}

		int[] Domain.Interfaces.Computation.ILinAl.GetAndCheckMatrixShape(double[][] matrix)
		{
			return GetAndCheckMatrixShape(matrix);
		}

		void Domain.Interfaces.Computation.ILinAl.DoTransposeOfSquareMatrixInplace(double[][] matrix)
		{
			DoTransposeOfSquareMatrixInplace(matrix);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.Transpose(double[][] matrix)
		{
			return Transpose(matrix);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.Times(double[][] matrixA, double[][] matrixB)
		{
			return Times(matrixA, matrixB);
		}

		double[] Domain.Interfaces.Computation.ILinAl.Times(double[][] matrix, double[] vector)
		{
			return Times(matrix, vector);
		}

		double Domain.Interfaces.Computation.ILinAl.Times(double[] vector1, double[] vector2)
		{
			return Times(vector1, vector2);
		}

		double[] Domain.Interfaces.Computation.ILinAl.Times(double[] vector, double scalar)
		{
			return Times(vector, scalar);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.Times(double[][] matrix, double scalar)
		{
			return Times(matrix, scalar);
		}

		double[] Domain.Interfaces.Computation.ILinAl.ComponentMultiplication(double[] vector1, double[] vector2)
		{
			return ComponentMultiplication(vector1, vector2);
		}

		double[] Domain.Interfaces.Computation.ILinAl.Solve(double[][] matrix, double[] b)
		{
			return Solve(matrix, b);
		}

		bool Domain.Interfaces.Computation.ILinAl.SolveWithLUWithPivoting(double[][] matrixA, double[] vectorB, out double[] vectorX)
		{
			return SolveWithLUWithPivoting(matrixA, vectorB, out vectorX);
		}

		bool Domain.Interfaces.Computation.ILinAl.SolveMatrix(double[][] matrixA, double[][] matrixB, out double[][] matrixX)
		{
			return SolveMatrix(matrixA, matrixB, out matrixX);
		}

		bool Domain.Interfaces.Computation.ILinAl.MatrixInverse(double[][] matrix, out double[][] inverseMatrix)
		{
			return MatrixInverse(matrix, out inverseMatrix);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.NewIdentityMatrix(int n)
		{
			return NewIdentityMatrix(n);
		}

		bool Domain.Interfaces.Computation.ILinAl.IsMatrixSymmetric(double[][] matrix, double precision)
		{
			return IsMatrixSymmetric(matrix, precision);
		}

		bool Domain.Interfaces.Computation.ILinAl.IsMatrixSpd(double[][] matrix)
		{
			return IsMatrixSpd(matrix);
		}

		bool Domain.Interfaces.Computation.ILinAl.CholeskyDecomposition(double[][] matrixA, out double[][] matrixL)
		{
			return CholeskyDecomposition(matrixA, out matrixL);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.NewEmptyMatrix(int n, int m)
		{
			return NewEmptyMatrix(n, m);
		}

		TType[][] Domain.Interfaces.Computation.ILinAl.NewEmptyMatrix<TType>(int n, int m)
		{
			return NewEmptyMatrix<TType>(n, m);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.NewMultidiagonalMatrix(int n, double[] constants)
		{
			return NewMultiDiagonalMatrix(n, constants);
		}

		double[][] Domain.Interfaces.Computation.ILinAl.GetCopy(double[][] matrix)
		{
			return GetCopy(matrix);
		}

		double[] Domain.Interfaces.Computation.ILinAl.Add(double[] vector1, double[] vector2)
		{
			return Add(vector1, vector2);
		}

		double Domain.Interfaces.Computation.ILinAl.EuclideanNormSquared(double[] vector)
		{
			return EuclideanNormSquared(vector);
		}

		double Domain.Interfaces.Computation.ILinAl.EuclideanNorm(double[] vector)
		{
			return EuclideanNorm(vector);
		}

		bool Domain.Interfaces.Computation.ILinAl.DoLUDecompositionWithColumnPivotingInplace(ref double[][] matrix,
			out int[] permutations,
			out double determinant)
		{
			return DoLUDecompositionWithColumnPivotingInplace(ref matrix, out permutations, out determinant);
		}

		double Domain.Interfaces.Computation.ILinAl.NormOfPairwiseDifferences(double[] vector1, double[] vector2)
		{
			return NormOfPairwiseDifferences(vector1, vector2);
		}

		double Domain.Interfaces.Computation.ILinAl.SquaredNormOfPairwiseDifferences(double[] vector1, double[] vector2)
		{
			return SquaredNormOfPairwiseDifferences(vector1, vector2);
		}
	}
}
