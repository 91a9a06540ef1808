/*
 * Pulls two temperatures from a reply that matches one anchored regular expression, and parses
 * them with the invariant culture.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace GarleVia.StringInterpreter;
/// <summary>
/// Interprets the temperature string
/// </summary>
internal static class TemperatureStringInterpreter
{
    /// <summary>
    /// example x075.09,075.76,x2A:
    /// </summary>
    private static readonly Regex Regex = new(@"^x(\d\d\d[.]\d\d),(\d\d\d[.]\d\d),x*([0-9A-F])+:$");

    public static bool TryGetTemperatures(string s, out decimal sampleTemperature, out decimal ambientTemperature)
    {
        sampleTemperature  = decimal.MinusOne;
        ambientTemperature = decimal.MinusOne;
        // Each value needs exactly three integer and two fractional digits, so "75.09" fails to
        // match; on failure both outputs stay -1. For the documented example the groups are
        // "075.09" and "075.76", giving 75.09 and 75.76.
        var match = Regex.Match(s);
        if (!match.Success) return false;

        var sampleTemperature1 = ParseValue(match.Groups[1].Value);
        var ambientTemperature1 = ParseValue(match.Groups[2].Value);

        sampleTemperature  = sampleTemperature1;
        ambientTemperature = ambientTemperature1;
        return true;
    }

    internal static decimal ParseValue(string temperature)
    {
        // AllowDecimalPoint alone permits no sign, whitespace or thousands separators, and the
        // regex already rules all of them out.
        return decimal.Parse(temperature, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
    }
}
