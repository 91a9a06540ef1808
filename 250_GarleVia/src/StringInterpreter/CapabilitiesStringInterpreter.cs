/*
 * Reads single fields out of a fixed 40-character device capabilities string by position. Each
 * Entry names a field and supplies the zero-based character position through Index. Boolean
 * getters test one character against 'Y', char getters return it raw, and string getters hand the
 * whole Entry to the inherited Substring helper. No getter validates its input, so callers are
 * expected to check IsValid before reading.
 */
namespace GarleVia.StringInterpreter
{
    public class CapabilitiesStringInterpreter : StringInterpreter
    {
        private const int FixedLength = 40;

        private static readonly Entry FilterSupport = new Entry(1, 1);
        private static readonly Entry ViewingAreControl = new Entry(5, 1);
        private static readonly Entry UsavSupport = new Entry(6, 1);
        private static readonly Entry SavSupport = new Entry(7, 1);
        private static readonly Entry LavSupport = new Entry(8, 1);
        private static readonly Entry XlavSupport = new Entry(9, 1);
        private static readonly Entry VariableApertureSupported = new Entry(10, 1);
        private static readonly Entry TransmissionReflectionSupport = new Entry(14, 1);
        private static readonly Entry FeatureButtonRemoteTrigger = new Entry(15, 1);
        /// <summary>
        /// StartBand, Bandwidth and NumberOfBands start at 16, 19 and 21, so their second values of
        /// 3 and 2 match the gaps between them.
        /// </summary>
        private static readonly Entry StartBand = new Entry(16, 3);
        private static readonly Entry Bandwidth = new Entry(19, 2);
        private static readonly Entry NumberOfBands = new Entry(21, 2);
        private static readonly Entry TransmissionViewArea = new Entry(26, 1);
        private static readonly Entry ApertureDetection = new Entry(33, 1);
        private static readonly Entry AutoMeasure = new Entry(34, 1);
        private static readonly Entry MavSupport = new Entry(35, 1);
        private static readonly Entry XusavSupport = new Entry(36, 1);
        private static readonly Entry Gloss = new Entry(38, 1);

        /// <summary>
        /// Known characters for the positions read by GetFilterSupport and
        /// GetTransmissionReflectionSupport, exposed for callers to compare against.
        /// </summary>
        public const char FilterSupport_MechanismIsNotAdjustable = 'F';
        public const char TransmissionReflectionSupport_SupportReflectionAndTransmission = 'B';
        public const char TransmissionReflectionSupport_SupportReflection = 'R';
        public const char TransmissionReflectionSupport_SupportTransmission = 'T';

        public static bool IsValid(string capabilitiesString)
        {
            return !IsInvalid(capabilitiesString);
        }

        public static bool IsInvalid(string capabilitiesString)
        {
            // A string is rejected when it is null, empty or all whitespace, or when its length is
            // anything but 40. A 39-character string and one made of 40 spaces both count as
            // invalid.
            return string.IsNullOrWhiteSpace(capabilitiesString) || !(capabilitiesString.Length == FixedLength);
        }

        /// <summary>
        /// Indexes the string directly, so a null string throws NullReferenceException and a string
        /// too short for the position throws IndexOutOfRangeException. The same holds for every
        /// getter below.
        /// </summary>
        public static char GetViewingAreaControl(string capabilitiesString)
        {
            return capabilitiesString[ViewingAreControl.Index];
        }

        public static char GetFilterSupport(string capabilitiesString)
        {
            return capabilitiesString[FilterSupport.Index];
        }

        public static bool HasAutoMeasure(string capabilitiesString)
        {
            // Only an uppercase 'Y' counts as supported; 'y', 'N' or any other character reads as
            // false.
            return capabilitiesString[AutoMeasure.Index] == 'Y';
        }

        public static bool HasTransmission(string capabilitiesString)
        {
            // True for every character except 'R'. That covers 'B' and 'T', and also any
            // unexpected character: for example, '?' at position 14 still reports transmission
            // support.
            return !GetTransmissionReflectionSupport(capabilitiesString).Equals('R');
        }

        public static char GetTransmissionReflectionSupport(string capabilitiesString)
        {
            return capabilitiesString[TransmissionReflectionSupport.Index];
        }

        public static char GetTransmissionViewArea(string capabilitiesString)
        {
            return capabilitiesString[TransmissionViewArea.Index];
        }

        public static bool HasApertureDetection(string capabilitiesString)
        {
            return capabilitiesString[ApertureDetection.Index] == 'Y';
        }

        /// <summary>
        /// Unlike the single-character flags, this field is returned as a string from the
        /// base-class helper rather than tested against 'Y'.
        /// </summary>
        public static string GetVariableApertureSupported(string capabilitiesString)
        {
            return Substring(capabilitiesString, VariableApertureSupported);
        }

        public static string GetFeatureButtonRemoteTrigger(string capabilitiesString)
        {
            return Substring(capabilitiesString, FeatureButtonRemoteTrigger);
        }

        /// <summary>
        /// Returns the raw text without parsing. Converting it to a number is up to the caller.
        /// </summary>
        public static string GetStartBand(string capabilitiesString)
        {
            return Substring(capabilitiesString, StartBand);
        }

        public static string GetBandwidth(string capabilitiesString)
        {
            return Substring(capabilitiesString, Bandwidth);
        }

        public static string GetNumberOfBands(string capabilitiesString)
        {
            return Substring(capabilitiesString, NumberOfBands);
        }

        /// <summary>
        /// The aperture checks below differ only in position: XLAV at 9, LAV 8, MAV 35, SAV 7, USAV
        /// 6 and XUSAV 36.
        /// </summary>
        public static bool Support_XLAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[XlavSupport.Index] == 'Y';
        }

        public static bool Support_LAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[LavSupport.Index] == 'Y';
        }

        public static bool Support_MAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[MavSupport.Index] == 'Y';
        }

        public static bool Support_SAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[SavSupport.Index] == 'Y';
        }

        public static bool Support_USAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[UsavSupport.Index] == 'Y';
        }

        public static bool Support_XUSAV_Aperture(string capabilitiesString)
        {
            return capabilitiesString[XusavSupport.Index] == 'Y';
        }

        /// <summary>
        /// Position 38 is the highest read in this class, so any valid 40-character string stays in
        /// range.
        /// </summary>
        public static bool SupportGloss(string capabilitiesString)
        {
            return capabilitiesString[Gloss.Index] == 'Y';
        }
    }
}
