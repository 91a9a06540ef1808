using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Constants
{
    /// <summary>
    /// SPECULAR_TYPE ENUM Specular component type;spin/spex.
    /// NA = not specified;SPIN = the "SPIN" type of data, Specular Component Included (SCI);SPEX = the "SPEX" type of data, Specular Component Excluded (SCE)
    /// </summary>
    public static class SPECULAR_TYPE
    {
        /// <summary>
        /// Specular Component Included (SCI)
        /// </summary>
        public const string SPIN = "SPIN";
        
        /// <summary>
        /// Specular Component Excluded (SCE)
        /// </summary>
        public const string SPEX = "SPEX";
        
        /// <summary>
        /// Not specified
        /// </summary>
        public const string NA  = "NA";
    }
    
    /// <summary>
    /// Kombinierter Enum für SPECULAR_TYPE
    /// </summary>
    public enum SpecularTypeEnum
    {
        /// <summary>
        /// Na is 0, so a default-initialised SpecularTypeEnum means not specified.
        /// </summary>
        Na = 0,
        SpIn = 1,
        SpEx = 2
    }
}
