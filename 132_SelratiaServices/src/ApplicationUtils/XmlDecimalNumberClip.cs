/*
 * Truncates every digits-dot-digits run in an XML string to at most two fractional digits, without
 * rounding.
 */
using System.Text.RegularExpressions;

using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
    public class XmlDecimalNumberClip : IXmlDecimalNumberClip
    {
        /// <summary>
        /// The groups hold the integer digits, the dot, up to two kept digits, and the rest, which
        /// is dropped. "2.999" becomes "2.99", "10.5" stays "10.5", and "7." stays "7.".
        /// </summary>
        private static readonly Regex MyRegex = new Regex(@"([0-9][0-9]*)(\.)([0-9]?)([0-9]?)([0-9]*)");

        public string ClipDecimalsOfXml(string xml)
        {
            return MyRegex.Replace(xml, Replacer);
        }

        #region Methods

        public static string Replacer(Match match)
        {
            return match.Groups.Count < 6 ? string.Empty : $"{match.Groups[1].Value}{match.Groups[2].Value}{match.Groups[3].Value}{match.Groups[4].Value}";
        }

        #endregion
    }
}
