using System;

namespace Selratia.Compute.Services.Numerics
{
	public class Utils
	{
        /// <summary>
        /// Clamps t to [-30, 30]. The returned constants stand in for exp at the bounds so that
        /// extreme inputs cannot overflow or underflow.
        /// </summary>
        public static double ex(double t)  // Exponential function, points below Data range are set to minimum in data range
        {
            if (t < -30)
            {
                return 9.357623E-14;
            }

            if (t > 30)
            {
                return 1.068647E13;
            }

            return System.Math.Exp(t);
        }

        public static double he(double a, double b, double t)
        {
            double al = (a - b) * t;
            // Nested form of a series in al = (a - b)·t: t·(1 + al/2 + al²/6 + al³/24 + al⁴/120).
            return (t * (1.0 + 0.5 * al * (1.0 + al / 3.0 * (1.0 + 0.25 * al * (1.0 + 0.2 * al)))));
        }
    }
}
