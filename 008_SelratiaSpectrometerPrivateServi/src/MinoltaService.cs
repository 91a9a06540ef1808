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
}
