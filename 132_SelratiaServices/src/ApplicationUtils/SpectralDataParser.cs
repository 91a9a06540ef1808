/*
 * Parses a text block of numbers into a double array, picking the separators and the decimal
 * culture by whether the text contains a dot. Blank input, or any token that fails to parse,
 * yields null rather than a partial array.
 */
using System;
using System.Globalization;
using System.Linq;

using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{

    /// <summary>
    /// SpectralDataParser
    /// </summary>
    public class SpectralDataParser : ISpectralDataParser
    {
        private readonly IColibriLoggerSingleton log;


        public SpectralDataParser(IColibriLoggerSingleton log)
        {
            this.log = log;
        }

        public double[] GetDoublesFromString(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return null;
            }

            data = data.Trim();

            // All three line break styles become spaces, so multi-line data splits the same way as
            // single-line data.
            data = data.Replace("\r\n", " ");
            data = data.Replace("\r", " ");
            data = data.Replace("\n", " ");

            string[] strData;
            NumberFormatInfo nfi;
            // A dot after the first character selects invariant parsing with comma as a separator,
            // so "1.5,2.5" gives 1.5 and 2.5. Otherwise German formatting makes comma the decimal
            // mark, so "1,5;2,5" gives 1.5 and 2.5. A dot at index 0 takes the German branch.
            if (data.IndexOf('.') > 0)
            {
                strData = data.Split(new[] { ',', ';', '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                nfi = new CultureInfo(string.Empty, false).NumberFormat;
            }
            else
            {
                strData = data.Split(new[] { ';', '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                nfi = new CultureInfo("de-DE", false).NumberFormat;
            }

            var doubleData = new double[strData.Length];
            for (var i = 0; i < strData.Length; i++)
            {
                try
                {
                    // NumberStyles.Any also accepts group separators, signs and exponents. A
                    // single failed token returns null for the whole input.
                    if (!double.TryParse(strData[i], System.Globalization.NumberStyles.Any, nfi, out var parsed))
                    {
                        return null;
                    }
                    doubleData[i] = parsed;
                }
                catch (Exception e)
                {
                    this.log.Debug(e);
                    return null;
                }
            }
            return doubleData;
        }
    }
}
