namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// This is a representation of a color in CIELab space, including hue.
    /// </summary>
    public interface IColorCoordLabCh
    {
        /// <summary>
        /// The lightness value
        /// </summary>
        double L { get;}

        /// <summary>
        /// The a value
        /// </summary>
        double a { get;}

        /// <summary>
        /// The b value
        /// </summary>
        double b { get; }

        /// <summary>
        /// The Chroma value
        /// </summary>
        double C { get; }

        /// <summary>
        /// The h value
        /// </summary>
        double h { get; }
    }
}
