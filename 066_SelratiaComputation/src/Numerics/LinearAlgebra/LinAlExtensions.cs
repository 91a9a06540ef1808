namespace Selratia.Computation.Numerics.LinearAlgebra
{
	/// <summary>
	/// Extension forms of the <see cref="LinAl"/> array operations.
	/// </summary>
	public static class LinAlExtensions
	{
		public static double[] Times(this double[] vector, double scalar)
		{
			return LinAl.Times(vector, scalar);
		}

		public static double[][] Transpose(this double[][] matrix)
		{
			return LinAl.Transpose(matrix);
		}
	}
}
