/*
 * Validates a white-tile reflectance spectrum given as text and, when it passes, stores it as
 * space-separated three-decimal values in strWhiteTileSpectrumSci or strWhiteTileSpectrumSce,
 * chosen by specular. Input may be a plain list of numbers, optionally headed by an "I" or "E"
 * tag, or lines of wavelength,amount pairs starting at 360, which ParseNewFormat first turns into
 * a plain list. Results go back through ref parameters: the two output strings and the two
 * validity flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Private.Services;

/// <summary>
/// Receives a localized message and title; ValidateSpectrum2 calls it for its failures and for its
/// closing success notice alike.
/// </summary>
public delegate void ErrorMessageBox(string message, string title);

public static class MelvatiaWhiteTileSpectrumConverter
{
    /// <summary>
    /// The validity flag for the side named by specular starts false and becomes true only at the
    /// end, so any early return leaves it false; intNumberOfEntries values are required and kept,
    /// and extra tokens are ignored.
    /// </summary>
    public static  void ValidateSpectrum2(string spectrumString, string  specular,  bool silent, ref bool tileSciDataValid, ref bool tileSceDataValid,
             ErrorMessageBox errorMessageBoxDelegate, int intNumberOfEntries, ref string strWhiteTileSpectrumSci, ref string strWhiteTileSpectrumSce, bool enableWhiteSci,  bool enableWhiteSce)
        {
            if ( "I" == specular) tileSciDataValid = false;
            if ( "E" == specular) tileSceDataValid = false;
            // A null spectrum returns after the flag reset above, so that side stays invalid and
            // both output strings are left as passed.
            if (spectrumString == null) return;;
            var dataVals = spectrumString.Replace("\n", " ").Replace("\r", "").Split(new[] { ',', ' ' });
            int strtOfData;
            // New-format input is recognized only by its first token being the integer 360; e.g.
            // "360,1012\n370,998" is rewritten as "01.012 00.998", so the rest of the method sees
            // a plain list.
            if (dataVals.Length > 1 && Int32.TryParse(dataVals[0], out strtOfData) && strtOfData==360) 
            {
                spectrumString = string.Concat(ParseNewFormat(spectrumString).Select(i => i.ToString("00.000", CultureInfo.InvariantCulture) + " ")).TrimEnd(' ');
            } 
            spectrumString  = spectrumString.Replace("\n", " ");
            spectrumString = spectrumString.Replace("\r", "");
            spectrumString = spectrumString.Replace(";", " ");
            string message = "";
            string title = SpectroLiteralsResx.TITLE_TILE_VALIDATION;
            int offset = 0;
            string[] values = spectrumString.Split(' ');
            // A leading "I" or "E" tag must match specular, otherwise the spectrum belongs to the
            // other side and is rejected; offset 2 skips the tag and the token after it.
            if ("I" == values[0])
            {
                if ( specular != "I") 
                {
                    if (!silent) 
                    {
                        message = SpectroLiteralsResx.MESSAGE_TILE_I_ERROR_NO_I_TILE;
                        errorMessageBoxDelegate(message, title);
                    }
                    return;
                }
                offset = 2;
            }
            if ("E" == values[0])
            {
                if ( specular != "E")
                {
                    if (!silent)
                    {
                        message = SpectroLiteralsResx.MESSAGE_TILE_E_ERROR_NO_E_TILE;
                        errorMessageBoxDelegate(message, title);
                    }
                    return;
                }
                offset = 2;
            }
            // Header tokens count toward the total, so e.g. 31 entries behind a tag need at least
            // 33 space-separated tokens.
            if (values.Length < intNumberOfEntries + offset)
            {
                if (!silent) {
                    message = SpectroLiteralsResx.MESSAGE_TILE_TOO_FEW_ENTRIES;
                    errorMessageBoxDelegate(message, title);
                }
                return;
            }
            double[] values2 = new double[intNumberOfEntries];
            // Each value is tried with the invariant culture, then with the current culture; one
            // neither accepts adds its 1-based position to message and gets 1 as a placeholder, so
            // every bad entry is collected in one pass.
            for (int i=0;i<intNumberOfEntries;i++) 
            {
                float f;
                try  
                {
                    f = float.Parse(values[i + offset], NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                catch
                {
                    try
                    {
                        f = float.Parse(values[i + offset]);
                    }
                    catch
                    {
                        message = message + " " + (i + 1);
                        f = 1;
                    }  
                }
                values2[i] = f;
            }
            // Any unparsable entry aborts before an output string is touched, and the report lists
            // all bad positions, e.g. " 3 7".
            if ("" != message) 
            {
                 if (!silent)
                {
                    message = SpectroLiteralsResx.MESSAGE_TILE_INVALID_ENTRIES + " " + message;
                    errorMessageBoxDelegate(message, title);
                }
                return;
            }
            // Only the side named by specular is rebuilt; any specular other than "I" writes to
            // strWhiteTileSpectrumSce.
            if ("I" == specular) strWhiteTileSpectrumSci = "";
            else strWhiteTileSpectrumSce = "";
            for (int i=0;i<intNumberOfEntries;i++)
            {
                if ("I" == specular) strWhiteTileSpectrumSci = strWhiteTileSpectrumSci + values2[i].ToString("f3", CultureInfo.InvariantCulture) + " ";
                else strWhiteTileSpectrumSce = strWhiteTileSpectrumSce + values2[i].ToString("f3", CultureInfo.InvariantCulture) + " ";
            }
            // Drops the single trailing separator left by the loop; the other side's string is
            // trimmed the same way if it ends in a space.
            if (strWhiteTileSpectrumSci != null && strWhiteTileSpectrumSci.EndsWith(" ")) strWhiteTileSpectrumSci = strWhiteTileSpectrumSci.Remove(strWhiteTileSpectrumSci.Length - 1);
            if (strWhiteTileSpectrumSce != null && strWhiteTileSpectrumSce.EndsWith(" ")) strWhiteTileSpectrumSce = strWhiteTileSpectrumSce.Remove(strWhiteTileSpectrumSce.Length - 1);
            if (!silent)
            {
                 message = SpectroLiteralsResx.MESSAGE_TILE_DATA_VALID;
                 errorMessageBoxDelegate(message, title);
            }
            // A side whose white-tile data is not enabled is also marked valid, so it counts as
            // valid without any data.
            if ("I" == specular ||  ! enableWhiteSci)  tileSciDataValid = true;
            if ("E" == specular  || ! enableWhiteSce) tileSceDataValid = true;
        }

        /// <summary>
        /// Turns lines of "wavelength,amount" into the amounts divided by 1000, in input order;
        /// e.g. "400,1000" gives 1.0, while "800,500" or "400,98.5" gives nothing because the
        /// wavelength must be 360..750 and both fields integers.
        /// </summary>
        private static Queue<double> ParseNewFormat(string spectrumString)
        {
            // Splitting on both '\n' and '\r' leaves empty entries for CRLF line endings, which
            // the whitespace check skips.
            string[] pairs = spectrumString.Split(new char[] { '\n', '\r' });
            Queue<double> values = new();

            foreach (var pair in pairs)
            {
                if (!string.IsNullOrWhiteSpace(pair))
                {
                    var parts = pair.Split(',');
                    // A line without a comma has no second part, so null becomes "" and TryParse
                    // simply fails.
                    var wv = parts.ElementAtOrDefault(0) ?? "";
                    var amount = parts.ElementAtOrDefault(1) ?? "";
                    if (int.TryParse(wv, CultureInfo.InvariantCulture, out int wvInt) && wvInt >= 360 && wvInt <= 750 &&
                        int.TryParse(amount, CultureInfo.InvariantCulture, out int valInt))
                    {
                        double val = valInt / 1000.0;
                        values.Enqueue(val);
                    }
                }
            }
            return values;
        }

}
