namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Default values for color and appearance measurement evaluation.
    /// </summary>
    public static class COLORIMETRIC_DEFAULTS
    {
        /// <summary>
        /// Maximum number of illuminants that can be enabled in user interface.
        /// </summary>
        public const int MAX_NO_OF_ILLUMINANTS = 4;

        /// <summary>
        /// Initial default for the CMC lightness factor. Default (2,1) ratio.
        /// </summary>
        public const double CMC_L = 2;

        /// <summary>
        /// Initial default for the CMC chroma factor. Default (2,1) ratio.
        /// </summary>
        public const double CMC_C = 1;

        /// <summary>
        /// Initial default for the CIE94 lightness factor
        /// </summary> 
        public const double E94_KL = 1;

        /// <summary>
        /// Initial default for the CIE94 chroma factor
        /// </summary>
        public const double E94_KC = 1;

        /// <summary>
        /// Initial default for the CIE94 hue factor
        /// </summary>
        public const double E94_KH = 1;

        /// <summary>
        /// Initial default for the CIEDE2000 lightness factor
        /// </summary>
        public const double E00_KL = 1;

        /// <summary>
        /// Initial default for the CIEDE2000 chroma factor
        /// </summary>
        public const double E00_KC = 1;

        /// <summary>
        /// Initial default for the CIEDE2000 hue factor
        /// </summary>
        public const double E00_KH = 1;

        /// <summary>
        /// Initial default for the CMC green limit
        /// </summary> 
        public const double CMC_GREEN_LIMIT = 0.5;

        /// <summary>
        /// Initial default for the CMC yellow limit
        /// </summary> 
        public const double CMC_YELLOW_LIMIT = 1.5;
    }
}
