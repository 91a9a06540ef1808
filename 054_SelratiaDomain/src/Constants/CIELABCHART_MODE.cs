namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Mode of the CIELAB Chart
    /// </summary>
    public enum CIELABCHART_MODE
    {
        /// <summary>
        /// Normal property of a CIELAB measurement creating a colored point according to the measured color
        /// </summary>
        COLOR_COORDINATES = 0,
        /// <summary>
        /// Displays color inconstancy over CIELAB
        /// </summary>
        COLOR_INCONSTANCY = 1,
        /// <summary>
        /// Displays measurement metamerism intensitities
        /// </summary>
        METAMERISM = 2,
        DELTA_ONLY,
    }
}
