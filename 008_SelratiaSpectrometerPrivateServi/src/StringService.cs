/*
 * Text helpers: reading the digits of a string as one number, and reducing text to plain ASCII.
 */
using System.Linq;
using System.Text;

namespace Selratia.Spectrometer.Private.Services;

public static class StringService
{
    public static int ExtractDigits(string input)
    {
        // Joins every digit, e.g. "a1b2" gives 12; gives -1 when there are none.
        return (int.TryParse(string.Concat(input.Where(char.IsDigit)), out var result) ? result : -1);
    }

    public static string RemoveAccents(string input)
    {
        // FormKD splits accents off base letters; the empty fallback then drops every non-ASCII
        // character.
        string normalized = input.Normalize(NormalizationForm.FormKD);
        byte[] bytes = Encoding
            .GetEncoding(Encoding.ASCII.CodePage,
                new EncoderReplacementFallback(""),
                new DecoderReplacementFallback(""))
            .GetBytes(normalized);

        return Encoding.ASCII.GetString(bytes);
    }
}
