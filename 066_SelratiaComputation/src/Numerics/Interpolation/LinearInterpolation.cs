/*
 * Builds evenly spaced grids that include both end points.
 */
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Interpolation
{
	public class LinearInterpolation : ILinearInterpolation
	{
		public double[] LinearSpace(double begin, double end, int numSteps)
		{
			if (numSteps < 1)
                throw new ArgumentException("Wrong input, numSteps < 1");

			var vector = new double[numSteps];

			// numSteps=1 divides by zero, but the final assignment of end still returns {end};
			// (0,1,5) gives 0, 0.25, 0.5, 0.75, 1.
			var step = (end - begin) / (numSteps - 1);
			for (var i = 0; i < vector.Length; i++)
			{
				vector[i] = begin + i * step;
			}

			// Korrektur evtl. Rundungsfehler
			vector[vector.Length - 1] = end;

			return vector;
		}
	}
}
