using System;
using System.Globalization;

namespace Selratia.Spectrometer.Private.Services;

public static class MinoltaService
{
     /// <summary>
     /// Scales the number, rounds it and left-pads it with zeros, e.g. 1.234, 1000, 6 gives
     /// "001234". Longer results are never truncated, and a negative value is padded before its
     /// minus sign.
     /// </summary>
     public static string FormatNumberForUpload(double number, int multiplier, int length)
    {
        var asString = Convert.ToString(Math.Round(number * multiplier, 0), CultureInfo.InvariantCulture);
        while (asString.Length < length) asString = "0" + asString;
        return asString;
    }

    /// <summary>
    /// A tolerance value in the form the "TTS" command takes: tenths, padded to four digits, e.g.
    /// 1.25 gives "0013".
    /// </summary>
    public static string FormatNumberForUpload(double number) => FormatNumberForUpload(number, 10, 4);
}
