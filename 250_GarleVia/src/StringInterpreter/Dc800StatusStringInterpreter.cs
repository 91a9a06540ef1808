/*
 * Reports auto-zoom as enabled only when the character at zero-based position 33 of a status
 * string is exactly '1'.
 */
namespace GarleVia.StringInterpreter
{
    public class Dc800StatusStringInterpreter : StatusStringInterpreter
    {
        private static readonly Entry AutoZoom = new Entry(33, 1);

        public const int Length = 531;

        public static bool AutoZoomEnabled(string statusString)
        {
            return statusString[AutoZoom.Index] == '1';
        }
    }
}
