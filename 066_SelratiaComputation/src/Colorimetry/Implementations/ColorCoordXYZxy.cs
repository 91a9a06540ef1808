/*
 * Immutable holder for CIE XYZ tristimulus values and their xy chromaticity. GetXyzArray hands the
 * three tristimulus values out as an array.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations
{ public class ColorCoordXYZxy : IColorCoordXYZxy
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double x { get; }
        public double y { get; }

        /// <summary>
        /// x and y are stored as given and are not computed from X, Y and Z.
        /// </summary>
        public ColorCoordXYZxy(double cieX, double cieY, double cieZ, double xNormalized, double yNormalized)
        {
            X = cieX;
            Y = cieY;
            Z = cieZ;
            x = xNormalized;
            y = yNormalized;
        }

        /// <summary>
        /// Each call returns a new array in X, Y, Z order, so changing it never affects this
        /// object.
        /// </summary>
        public double[] GetXyzArray()
        {
            return new double[3] { X, Y, Z };
        }
    }
}
