using System.Globalization;

namespace Lorvenex.Internal
{
    /// <summary>
    /// Text for an instrument return code. The instrument's own texts are not part of this tree,
    /// so a code is named by its number.
    /// </summary>
    public static class ReturnCodes
    {
        public static string Lookup(int code)
        {
            return string.Format(CultureInfo.InvariantCulture, "Instrument return code {0}", code);
        }
    }
}
