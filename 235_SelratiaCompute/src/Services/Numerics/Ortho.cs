using System;

namespace Selratia.Compute.Services.Numerics;

public class Ortho
{

	// Calculate parameters (in x) such that the sum of the squares of y
	// is minimized. This is a linear regression.
	// X_i(k) = S_ik, Y_k = Z_k

	public static int Calculate(double[][] c, double[] d, double[] x, double[][] r, int m, int n)
	{
		int j1, i1;
		var v = new double[n];
		double b;

		for (i1 = 0; i1 < n; i1++)
		{
			for (j1 = 0; j1 < i1; j1++)
			{
				r[j1][i1] = 0.0;
				for (int k = 0; k < m; k++)
					r[j1][i1] += c[j1][k] * c[i1][k];
				for (int k = 0; k < m; k++)
					c[i1][k] -= r[j1][i1] * c[j1][k];
			}
			b = 0.0;
			for (int k = 0; k < m; k++)
				b += c[i1][k] * c[i1][k];
			// Returns 1 when a column is linearly dependent on earlier ones, leaving x unset.
			if (b < 1.0e-60) return 1;
			r[i1][i1] = Math.Sqrt(b);
			for (int k = 0; k < m; k++)
				c[i1][k] /= r[i1][i1];
		}
		// d is negated so the solution minimises S x - Z; after the projections d holds the
		// residuals, which Covar reads as b.
		for (int k = 0; k < m; k++)
			d[k] = -d[k];
		for (i1 = 0; i1 < n; i1++)
		{
			v[i1] = 0.0;
			for (int k = 0; k < m; k++)
				v[i1] += c[i1][k] * d[k];
			for (int k = 0; k < m; k++)
				d[k] -= v[i1] * c[i1][k];
		}
		// Back substitution for R x = Q^T Z, working from the last parameter upward.
		for (j1 = n - 1; j1 >= 0; j1--)
		{
			b = v[j1];
			for (i1 = j1 + 1; i1 < n; i1++)
				b += x[i1] * r[j1][i1];
			x[j1] = -b / r[j1][j1];
		}
		return 0;
	}
}
