using Selratia.Computation.Numerics.LinearAlgebra;
using Selratia.Domain.Interfaces.Computation;
using ApplicationException = System.ApplicationException;

namespace Selratia.Computation.Numerics.Interpolation
{
	/// <summary>
	/// Ordinary Newton interpolation using divided differences
	/// </summary>
	internal class NewtonInterpolation : IInterpolation
	{
		/// <summary>
		/// The Newton coefficients, that is, the divided differences f[x0..xk].
		/// </summary>
		private readonly double[] a;
		private readonly double[] x;
		private readonly int n;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="xi">Values on x-axis</param>
		/// <param name="yi">Corresponding values on y-axis</param>
		public NewtonInterpolation(double[] xi, double[] yi)
		{
			// Keeps a reference to the caller's x array, so later changes to it corrupt the
			// result. Duplicate x values divide by zero.
			x = xi;
			n = x.Length;
			
			if (yi.Length != n)
				throw new ApplicationException("Error in NewtonInterpolation, unequal length of x and y.");

			if (n < 2)
				throw new ApplicationException("Error in NewtonInterpolation, n<2");

			a = new double[n];

			// Copy the yi to a
			for (var i = 0; i < n; ++i)
				a[i] = yi[i];

			// Calculate divided differences
			for (var k = 1; k < n; ++k)
			{
				// Runs downwards so that a[i-1] still holds the previous order's value when a[i]
				// uses it.
				for (var i = n - 1; i >= k; --i)
					a[i] = (a[i] - a[i - 1]) / (x[i] - x[i - k]);
			}
		}

		/// <summary>
		/// Interpolates value at xValue
		/// </summary>
		public double Interpolate(double xValue)
		{
			var result = 0.0;

			// Horner-style nested evaluation of the Newton form, innermost term first.
			for (var k = n - 1; k >= 0; --k)
				result = a[k] + (xValue - x[k]) * result;

			return result;
		}
	}
}
