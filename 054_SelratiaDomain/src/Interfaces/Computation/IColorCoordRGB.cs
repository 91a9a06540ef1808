namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains information about a color in the RGB color space.
    /// </summary>
    public interface IColorCoordRGB
    {
        /// <summary>
        /// Red value
        /// </summary>
        int R { get; }

        /// <summary>
        /// Green value
        /// </summary>
        int G { get; }

        /// <summary>
        /// Blue value
        /// </summary>
        int B { get; }

        /// <summary>
        /// Indicates whether the color lies outside the RGB gamut.
        /// </summary>
        bool IsOutOfGamut { get; }
    }
}
