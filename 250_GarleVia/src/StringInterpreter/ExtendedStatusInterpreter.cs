/*
 * Validates extended status strings, which must be exactly 20 characters and not blank, and reads
 * the plate size from the first character through the inherited Substring helper. GetPlateSize
 * does not check validity itself, so callers should call IsValid first.
 */
namespace GarleVia.StringInterpreter
{
    public class ExtendedStatusInterpreter : StringInterpreter
    {
        private const int FixedLength = 20;

        private static readonly Entry PlateSize = new Entry(0, 1);

        public static bool IsValid(string extendedStatusString)
        {
            return !IsInvalid(extendedStatusString);
        }

        public static bool IsInvalid(string extendedStatusString)
        {
            return string.IsNullOrWhiteSpace(extendedStatusString) || !(extendedStatusString.Length == FixedLength);
        }

        public static string GetPlateSize(string extendedStatusString)
        {
            return Substring(extendedStatusString, PlateSize);
        }
    }
}
