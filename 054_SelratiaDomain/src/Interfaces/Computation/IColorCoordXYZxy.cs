namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// XYZ tristimulus values together with their x, y chromaticity.
    /// </summary>
    public interface IColorCoordXYZxy
    {
        /// <summary>
        /// The X
        /// </summary>
        double X { get; }

        /// <summary>
        /// The Y
        /// </summary>
        double Y { get; }

        /// <summary>
        /// The Z
        /// </summary>
        double Z { get; }

        /// <summary>
        /// The x
        /// </summary>
        double x { get; }

        /// <summary>
        /// The y
        /// </summary>
        double y { get; }

        /// <summary>
        /// Returns the X, Y and Z values as one array in that order.
        /// </summary>
        double[] GetXyzArray();
    }
}
