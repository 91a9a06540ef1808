/*
 * An immutable value object holding CIE L, a, b, C and h. The constructor stores all five exactly
 * as passed.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations
{ public class ColorCoordLabCh : IColorCoordLabCh
    {
        public double L { get; }
        public double a { get; }
        public double b { get; }
        public double C { get; }
        public double h { get; }

        /// <summary>
        /// C and h are not derived from a and b here, so callers must pass values that agree with
        /// each other.
        /// </summary>
        public ColorCoordLabCh(double cieL, double a, double b, double cieC, double h)
        {
            L = cieL;
            this.a = a;
            this.b = b;
            C = cieC;
            this.h = h;
        }
    }
}
