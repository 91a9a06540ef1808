namespace Selratia.Spectrometer.Abstractions.Constants
{
    /// <summary>
    /// ENUM Type of spectrum
    /// </summary>
    public static class SPECTRUM_TYPE
    {
        /// <summary>
        /// Reflectance spectrum
        /// </summary>
        public const string REFLECTANCE = "Reflectance";

        /// <summary>
        /// Transmission spectrum
        /// </summary>
        public const string TRANSMISSION = "Transmission";
    }

    /// <summary>
    /// Type of spectrum (reflectance or transmission)
    /// </summary>
    public class SpectrumType
    {
        /// <summary>
        /// Enum for the type of spectrum
        /// </summary>
        public enum SpectrumTypeEnum
        {
            /// <summary>
            /// The enum values start at 0 here, unlike SpectrumOriginTypeEnum, which starts at 1.
            /// </summary>
            Reflectance = 0,
            Transmission = 1
        }

        /// <summary>
        /// Reflectance spectrum
        /// </summary>
        public static readonly SpectrumType Reflectance = new SpectrumType(
            SPECTRUM_TYPE.REFLECTANCE,
            SpectrumTypeEnum.Reflectance);

        /// <summary>
        /// Transmission spectrum
        /// </summary>
        public static readonly SpectrumType Transmission = new SpectrumType(
            SPECTRUM_TYPE.TRANSMISSION,
            SpectrumTypeEnum.Transmission);

        /// <summary>
        /// Type as string
        /// </summary>
        public string Type { get; }

        /// <summary>
        /// Type as enum
        /// </summary>
        public SpectrumTypeEnum Enum { get; }

        private SpectrumType(string type, SpectrumTypeEnum enumType)
        {
            Type = type;
            Enum = enumType;
        }

        /// <summary>
        /// Returns the spectrum type for a string, reflectance if unknown.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>result</returns>
        public static SpectrumType FromString(string type)
        {
            // Null and unrecognised strings fall through to Reflectance, so a caller cannot tell a
            // bad input from a real reflectance value. The match is case-sensitive.
            switch (type)
            {
                case SPECTRUM_TYPE.REFLECTANCE:
                    return Reflectance;
                case SPECTRUM_TYPE.TRANSMISSION:
                    return Transmission;
                default:
                    return Reflectance;
            }
        }

        /// <summary>
        /// Returns the spectrum type for an enum, reflectance if unknown.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>result</returns>
        public static SpectrumType FromEnum(SpectrumTypeEnum type)
        {
            switch (type)
            {
                case SpectrumTypeEnum.Reflectance:
                    return Reflectance;
                case SpectrumTypeEnum.Transmission:
                    return Transmission;
                // An out-of-range cast value, such as (SpectrumTypeEnum)5, becomes Reflectance
                // rather than throwing.
                default:
                    return Reflectance;
            }
        }
    }
}
