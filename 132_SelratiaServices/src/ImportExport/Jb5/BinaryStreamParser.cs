/*
 * Builds a tab-separated text dump of a binary stream by testing each byte offset as a UTF-16
 * string, a UTF-8 string, a float within a range, or a listed Int16. When the longest of these
 * spans more than one byte, it gets its own line and the cursor skips past it. Otherwise the byte
 * is buffered into a raw hex/ASCII line, which is flushed at 16-byte offset boundaries or before
 * the next formatted line. Each line holds hex and decimal offsets, encoding, string, float,
 * integer, a 1/0 formatted flag, hex bytes and printable characters. The other public helpers read
 * single values, scan for integers or dates in a range, and search for byte patterns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Selratia.Services.ImportExport.Jb5;

public static class BinaryStreamParser
{
    /// <summary>
    /// Shown in the ASCII column for any byte that is not in PrintableAsciiChars or cannot be
    /// decoded.
    /// </summary>
    private const char NoCharPlaceHolder = '□';

    /// <summary>
    /// Default string character class: ASCII letters, digits, underscore, space and hyphen.
    /// RegexToCharset turns it into those 65 characters.
    /// </summary>
    private const string NormalCharsRegex = @"^[a-zA-Z0-9_ \-]+$";

    /// <summary>
    /// Characters allowed in the ASCII column. The double quote is not among them, so a 0x22 byte
    /// shows as the placeholder.
    /// </summary>
    private const string PrintableAsciiChars =
        " !#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";

    private const int Int16ByteLength = 2;

    /// <summary>
    /// charSet replaces the default string characters, and expectedStrings extends them step by
    /// step. Floats are kept only within the min and max bounds and, when positive, not below
    /// minNonZeroExpectedFloat. Int16 values are tried only when expectedIntegers is given.
    /// </summary>
    public static string TryParseStream(Stream jb5Stream,
        string charSet = null,
        string[] expectedStrings = null,
        float[] expectedFloats = null,
        int[] expectedIntegers = null,
        float maxExpectedFloat = 1000,
        float minExpectedFloat = 0.001f,
        float minNonZeroExpectedFloat = 0.001f
    )
    {
        var sb = new StringBuilder();
        var data = ReadAllStream(jb5Stream);
        var cursor = 0;

        var sbRawHex = new StringBuilder();
        var sbRawAscii = new StringBuilder();
        var rawLineStart = 0;
        while (cursor < data.Length)
        {
            // Longest byte span claimed by any interpretation at this offset; 0 means nothing
            // matched.
            var dataSizeChar = 0;
            // Each string attempt advances its own copy of the cursor, so the real cursor moves
            // only once the winning length is known.
            var cursorChar = cursor;
            // UTF-16 takes two bytes per character. For example, 41 00 42 00 gives "AB" with a
            // span of 4, while UTF-8 at the same offset stops after "A" because 00 is not allowed,
            // giving a span of 1.
            var attemptChar = TryParseUtf16(data, ref cursorChar, charSet, expectedStrings);
            if (!string.IsNullOrEmpty(attemptChar))
            {
                dataSizeChar = cursorChar - cursor;
            }

            var cursorStr = cursor;
            var attemptAscii = TryParseUtf8(data, ref cursorStr, charSet, expectedStrings);
            if (!string.IsNullOrEmpty(attemptAscii))
            {
                var dataSizeStr = cursorStr - cursor;
                dataSizeChar = Math.Max(dataSizeChar, dataSizeStr);
            }

            // A float always claims 4 bytes. With the defaults, bytes 00 00 80 3F decode to 1.0
            // and pass, while 0 fails because it is below minExpectedFloat.
            var attemptFloat = TryParseFloatInRange(data, cursor, maxExpectedFloat, minExpectedFloat,
                minNonZeroExpectedFloat);
            if (attemptFloat.HasValue)
            {
                var dataSizeFloat = 4;
                dataSizeChar = Math.Max(dataSizeChar, dataSizeFloat);
            }
            
            // Only attempted when a list is given, since any two bytes decode to some Int16 and
            // would make every offset a formatted line.
            int? attemptInt = null;
            if (expectedIntegers != null)
            {
                attemptInt = TryParseInt16(data, cursor, expectedIntegers);
                if (attemptInt.HasValue)
                {
                    var dataSizeInt = Int16ByteLength;
                    dataSizeChar = Math.Max(dataSizeChar, dataSizeInt);
                }
            }

            //Values longer than one byte are written as a formatted line
            if (dataSizeChar > 1)
            {
                //happend a new formatted line
                WriteRawLine(sb, rawLineStart, sbRawHex, sbRawAscii);

                // The pending raw bytes were flushed just above under their own start offset, so
                // this line, keyed by the current cursor, keeps the output in offset order.
                StartNewLine(sb, cursor);

                // The UTF-16 text is shown whenever there is one, even if UTF-8 or a number
                // claimed more bytes; the span dumped below is still the maximum.
                if (!string.IsNullOrEmpty(attemptChar))
                {
                    sb.Append("utf16");
                    sb.Append('\t');
                    sb.Append(attemptChar);
                    sb.Append('\t');
                }
                else if (!string.IsNullOrEmpty(attemptAscii))
                {
                    sb.Append("utf8");
                    sb.Append('\t');
                    sb.Append(attemptAscii);
                    sb.Append('\t');
                    var dataSizeStr = cursorStr - cursor;
                    dataSizeChar = Math.Max(dataSizeChar, dataSizeStr);
                }
                else
                {
                    // Empty encoding and string columns keep the tab layout when only a number
                    // matched.
                    sb.Append("");
                    sb.Append('\t');
                    sb.Append("");
                    sb.Append('\t');
                }

                if (attemptFloat.HasValue)
                {
                    var attFloatValue = attemptFloat.Value;
                    // 1.5 is written as 01.500, while 123.456 keeps all three integer digits.
                    sb.Append(attFloatValue.ToString("00.000", CultureInfo.InvariantCulture));
                }

                sb.Append('\t');

                if (attemptInt.HasValue)
                {
                    var attIntValue = attemptInt.Value;
                    sb.Append(attIntValue);
                }

                sb.Append('\t');
                // Flag 1 marks a formatted line; raw lines written by WriteRawLine carry 0.
                sb.Append("1");
                sb.Append('\t');
                // The consumed bytes fill the shared raw buffers, which WriteRawAndCloseLine
                // writes and empties for this line.
                WriteRawDataBytes(data, cursor, dataSizeChar, sbRawHex,
                    sbRawAscii);

                WriteRawAndCloseLine(sb, sbRawHex, sbRawAscii);

                // rawLineStart follows the cursor so the next raw line reports the offset of its
                // first byte.
                cursor += dataSizeChar;
                rawLineStart = cursor;
            }
            else
            {
                //RawHex string
                sbRawHex.Append(data[cursor].ToString("X2"));
                sbRawHex.Append(' ');

                // Bytes from 0x80 up, control bytes and 0x22 end up as the placeholder, since no
                // decoded result for them is in the printable set.
                var cursorAscii = cursor;
                var attemptAsciiChar = TryParseUtf8Char(data, cursorAscii, PrintableAsciiChars);
                if (!string.IsNullOrEmpty(attemptAsciiChar))
                {
                    sbRawAscii.Append(attemptAsciiChar);
                }
                else
                {
                    sbRawAscii.Append(NoCharPlaceHolder);
                }

                // Forces progress of at least one byte when nothing matched or only a one-byte
                // UTF-8 character did.
                dataSizeChar = Math.Max(dataSizeChar, 1);

                cursor += dataSizeChar;

                //16 bytes per line formatted
                if (cursor % 16 == 0)
                {
                    // Raw lines break at absolute offsets divisible by 16, not 16 bytes after
                    // their start. After a formatted line ending at 0x13, the next raw line holds
                    // bytes 0x13 to 0x1F, which is 13 bytes.
                    WriteRawLine(sb, rawLineStart, sbRawHex, sbRawAscii);
                    rawLineStart = cursor;
                }
            }
        }

        // Flushes raw bytes left after the last 16-byte boundary.
        WriteRawLine(sb, rawLineStart, sbRawHex, sbRawAscii);


        return sb.ToString();
    }

    /// <summary>
    /// Copies from the stream's current position to its end; the caller's stream is left open.
    /// </summary>
    public static byte[] ReadAllStream(Stream input)
    {
        using var ms = new MemoryStream();
        input.CopyTo(ms);
        return ms.ToArray();
    }


    private static void WriteRawDataBytes(byte[] data, int start, int size, StringBuilder sbRawHex,
        StringBuilder sbRawAscii)
    {
        for (var index = start; index < start + size; index++)
        {
            sbRawHex.Append(data[index].ToString("X2"));
            sbRawHex.Append(' ');

            var cursorAscii = index;
            var attemptAsciiChar = TryParseUtf8Char(data, cursorAscii, PrintableAsciiChars);
            if (!string.IsNullOrEmpty(attemptAsciiChar))
            {
                sbRawAscii.Append(attemptAsciiChar);
            }
            else
            {
                sbRawAscii.Append(NoCharPlaceHolder);
            }
        }
    }


    /// <summary>
    /// Writes nothing when no raw byte is pending, for example between two adjacent formatted
    /// lines. Four empty columns and flag 0 align raw lines with formatted ones.
    /// </summary>
    private static void WriteRawLine(StringBuilder sb,
        int rawLineStart,
        StringBuilder sbRawHex,
        StringBuilder sbRawUtf8
    )
    {
        //happend a new RawHex line if NotEmpty
        if (sbRawHex.Length > 0)
        {
            StartNewLine(sb, rawLineStart);

            sb.Append("");
            sb.Append('\t');
            sb.Append("");
            sb.Append('\t');
            sb.Append("");
            sb.Append('\t');
            sb.Append("");
            sb.Append('\t');
            sb.Append("0");
            sb.Append('\t');
            WriteRawAndCloseLine(sb, sbRawHex, sbRawUtf8);
        }
    }

    /// <summary>
    /// 26 is written as 0000001A followed by 26.
    /// </summary>
    private static void StartNewLine(StringBuilder sb, int cursor)
    {
        sb.Append(cursor.ToString("X8"));
        sb.Append('\t');
        sb.Append(cursor);
        sb.Append('\t');
    }

    /// <summary>
    /// Clearing both buffers here lets the caller reuse them for the next line.
    /// </summary>
    private static void WriteRawAndCloseLine(StringBuilder sb,
        StringBuilder sbRawHex,
        StringBuilder sbRawUtf8
    )
    {
        sb.Append(sbRawHex);
        sb.Append('\t');
        sb.Append(sbRawUtf8);
        sb.AppendLine();
        sbRawHex.Clear();
        sbRawUtf8.Clear();
    }

    /// <summary>
    /// NaN is rejected, and so are infinities even at the default bounds. Zero and negatives are
    /// limited only by min. With min -1 and minNonZero 0.001, 0.0005 is rejected while 0 and -0.5
    /// pass.
    /// </summary>
    private static float? TryParseFloatInRange(byte[] data,
        int cursor,
        float max = float.MaxValue,
        float min = float.MinValue,
        float minNonZero = float.MinValue //positive float, e.g: 0.001f
    )
    {
        var attempt = TryParseFloat(data, cursor);
        if (attempt.HasValue
            && !float.IsNaN(attempt.Value)
            && !(max < attempt.Value)
            && !(attempt.Value < min)
            //0 is excluded
            && !(attempt.Value > 0 && attempt.Value < minNonZero)
           )
        {
            return attempt;
        }

        return null;
    }

    /// <summary>
    /// Uses machine byte order. When fewer than four bytes remain after cursor, BitConverter throws
    /// and the result is null.
    /// </summary>
    public static float? TryParseFloat(byte[] data, int cursor)
    {
        try
        {
            return BitConverter.ToSingle(data, cursor);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Tests each char from 0 to 255 against the pattern and keeps the matches in code order.
    /// </summary>
    private static string RegexToCharset(string regex)
    {
        var charSet = new StringBuilder(regex.Length);
        var re = new Regex(regex);
        for (var i = 0; i < 256; ++i)
        {
            var ch = (char) (byte) i;
            if (re.IsMatch(ch.ToString()))
            {
                charSet.Append(ch);
            }
        }

        return charSet.ToString();
    }

    /// <summary>
    /// Returns the base set plus, for each expected string that starts with matchedSoFar and is
    /// longer, its next character. With expected "X.1", after matching "X" the dot is added, so
    /// expected strings may hold characters outside the base set.
    /// </summary>
    private static string EnhancedCharset(string charSet,
        IReadOnlyCollection<string> expectedStrings,
        string matchedSoFar = null)
    {
        matchedSoFar ??= "";

        if (charSet == null && expectedStrings == null)
        {
            return null;
        }

        if (expectedStrings == null)
        {
            return charSet;
        }

        StringBuilder charSetEnhanced;
        if (charSet == null)
        {
            charSetEnhanced = new StringBuilder(expectedStrings.Count);
        }
        else
        {
            charSetEnhanced = new StringBuilder(charSet.Length + expectedStrings.Count);
            charSetEnhanced.Append(charSet);
        }

        var indexSoFar = matchedSoFar.Length;
        foreach (var expectedString in expectedStrings)
        {
            if (expectedString == null || expectedString.Length <= indexSoFar || !expectedString.StartsWith(matchedSoFar))
            {
                continue;
            }

            var nextCharToMatch = expectedString[indexSoFar];
            if (!charSetEnhanced.ToString().Contains(nextCharToMatch))
            {
                charSetEnhanced.Append(nextCharToMatch);
            }
        }

        return charSetEnhanced.ToString();
    }

    /// <summary>
    ///     UTF-16LE
    /// </summary>
    private static readonly Encoding EncUtf16 = new UnicodeEncoding();

    /// <summary>
    /// Reads two-byte units while each decodes to a character allowed at that step. It advances
    /// cursor by 2 per character and leaves it on the first rejected unit, returning null when the
    /// very first unit is rejected.
    /// </summary>
    private static string TryParseUtf16(byte[] data,
        ref int cursor,
        string charSet = null,
        IReadOnlyCollection<string> expectedStrings = null
    )
    {
        try
        {
            var sb = new StringBuilder();
            if (charSet == null)
            {
                charSet = RegexToCharset(NormalCharsRegex);
            }

            var iterate = true;
            while (iterate && cursor < data.Length)
            {
                var stepCharSet = EnhancedCharset(charSet, expectedStrings, sb.ToString());

                // A lone trailing byte makes GetString throw inside TryParseUtf16Char, which ends
                // the string there instead of failing the whole call.
                var attempt = TryParseUtf16Char(data, cursor, stepCharSet);
                if (attempt != null)
                {
                    sb.Append(attempt);
                    cursor += 2;
                }
                else
                {
                    iterate = false;
                }
            }

            return sb.Length > 0 ? sb.ToString() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// allChars skips the check. Otherwise the decoded unit must occur in charSet, or match
    /// NormalCharsRegex when charSet is null.
    /// </summary>
    private static string TryParseUtf16Char(byte[] data, int cursor, string charSet = null, bool allChars = false)
    {
        try
        {
            var accepted = allChars;
            var str = EncUtf16.GetString(data, cursor, 2);
            if (!accepted)
            {
                if (charSet == null)
                {
                    accepted = Regex.IsMatch(str, NormalCharsRegex);
                }
                else
                {
                    accepted = charSet.Contains(str);
                }
            }

            return accepted ? str : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    ///     UTF-8
    /// </summary>
    private static readonly Encoding EncUtf8 = new UTF8Encoding();

    /// <summary>
    ///     https://stackoverflow.com/a/48464782
    /// </summary>
    private static int NrBytesUtf8(byte firstByteOfChar)
    {
        var nrBytes = 1;
        if (firstByteOfChar >= 192)
        {
            ++nrBytes;
        }

        if (firstByteOfChar >= 224)
        {
            ++nrBytes;
        }

        if (firstByteOfChar >= 240)
        {
            ++nrBytes;
        }

        return nrBytes;
    }

    /// <summary>
    /// Same loop as TryParseUtf16 but with a variable step, so 41 C3 A9 ("Aé") advances cursor by 3
    /// when both characters are allowed.
    /// </summary>
    public static string TryParseUtf8(byte[] data,
        ref int cursor,
        string charSet = null,
        string[] expectedStrings = null)
    {
        try
        {
            var sb = new StringBuilder();
            if (charSet == null)
            {
                charSet = RegexToCharset(NormalCharsRegex);
            }

            var iterate = true;
            while (iterate && cursor < data.Length)
            {
                var firstByteOfChar = data[cursor];

                var stepCharSet = EnhancedCharset(charSet, expectedStrings, sb.ToString());

                var attempt = TryParseUtf8Char(data, cursor, stepCharSet);
                if (attempt != null)
                {
                    sb.Append(attempt);
                    var nrBytes = NrBytesUtf8(firstByteOfChar);
                    cursor += nrBytes;
                }
                else
                {
                    iterate = false;
                }
            }

            return sb.Length > 0 ? sb.ToString() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// A sequence running past the end of data makes GetString throw and yields null. Malformed
    /// bytes decode to U+FFFD, which is accepted only if the set holds it.
    /// </summary>
    private static string TryParseUtf8Char(byte[] data, int cursor, string charSet = null)
    {
        try
        {
            bool accepted;
            var start = cursor;
            var nrBytes = NrBytesUtf8(data[start]);
            var str = EncUtf8.GetString(data, start, nrBytes);
            if (charSet == null)
            {
                accepted = Regex.IsMatch(str, NormalCharsRegex);
            }
            else
            {
                accepted = charSet.Contains(str);
            }

            return accepted ? str : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Stops on a zero byte without stepping past it, skips bytes above 0x7F, and examines at most
    /// maxLength bytes. For example, 41 42 C3 43 00 gives "ABC" with the cursor advanced by 4.
    /// Returns an empty string, not null, when nothing was read.
    /// </summary>
    public static string TryParseAsciiUntilZeroTerminal(byte[] data,
        ref int cursor,
        int maxLength = 256)
    {
        var sb = new StringBuilder();
        var zeroTerminalFound = false;
        var maxCursor = Math.Min(data.Length, cursor + maxLength);
        while (!zeroTerminalFound
               && cursor < maxCursor)
        {
            var b = data[cursor];
            if (b == 0)
            {
                zeroTerminalFound = true;
            }
            else if (b <= 0x7F)
            {
                sb.Append((char) b);
                ++cursor;
            }
            else
            {
                ++cursor;
            }
        }

        return sb.Length > 0 ? sb.ToString() : "";
    }

    /// <summary>
    /// Returns null when fewer than two bytes remain, or when a list is given and the value is not
    /// in it.
    /// </summary>
    public static int? TryParseInt16(byte[] data,
        int cursor,
        int[] expectedIntegers = null
    )
    {
        try
        {
            var attempt = BitConverter.ToInt16(data, cursor);
            if (expectedIntegers != null && !expectedIntegers.Contains(attempt))
            {
                return null;
            }
            
            return attempt;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static int? TryParseInt32(byte[] data,
        int cursor,
        int[] expectedIntegers = null
    )
    {
        try
        {
            var attempt = BitConverter.ToInt32(data, cursor);
            if (expectedIntegers != null && !expectedIntegers.Contains(attempt))
            {
                return null;
            }
            
            return attempt;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Each bound is inclusive and is applied only when given.
    /// </summary>
    public static long? TryParseInt64(byte[] data,
        int cursor,
        long? minValue = null,
        long? maxValue = null)
    {
        try
        {
            var attempt = BitConverter.ToInt64(data, cursor);
            if (minValue != null && (attempt < minValue))
            {
                return null;
            }

            if (maxValue != null && (attempt > maxValue))
            {
                return null;
            }

            return attempt;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Ticks ignore DateTimeKind, so the bounds are compared as raw eight-byte counts.
    /// </summary>
    public static int FindNextTicksDateInRangePosition(byte[] data,
        int cursor,
        DateTime minValue,
        DateTime maxValue)
    {
        var minTicks = minValue.Ticks;
        var maxTicks = maxValue.Ticks;

        return FindNextInt64InRangePosition(data, cursor, minTicks, maxTicks);
    }

    public static readonly int NoMatchFound = -1;

    /// <summary>
    /// Tests every offset, including unaligned and overlapping ones, and returns the first match.
    /// </summary>
    public static int FindNextInt64InRangePosition(byte[] data, int cursor, long minValue, long maxValue)
    {
        for (var index = cursor; index < data.Length; index++)
        {
            var attempt = TryParseInt64(data, index, minValue, maxValue);
            if (attempt.HasValue)
            {
                return index;
            }
        }

        return NoMatchFound;
    }

    /// <summary>
    /// Decoded dates are converted to UTC, and DateTime comparison ignores Kind, so the bounds are
    /// matched against UTC values.
    /// </summary>
    public static int FindNextOleDateInRangePosition(byte[] data, int cursor, DateTime minValue, DateTime maxValue)
    {
        for (var index = cursor; index < data.Length; index++)
        {
            var attempt = TryParseOleAutomationDateTime(data, index);
            if (attempt.HasValue && attempt.Value >= minValue && attempt.Value <= maxValue)
            {
                return index;
            }
        }

        return NoMatchFound;
    }


    public static DateTime? TryParseOleAutomationDateTime(byte[] data, int cursor)
    {
        try
        {
            var dbl = BitConverter.ToDouble(data, cursor);
            // Out-of-range doubles make FromOADate throw, which yields null. ToUniversalTime
            // treats the unspecified result as local time.
            var attemptDate = DateTime.FromOADate(dbl);
            return attemptDate.ToUniversalTime();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The remaining length is checked first, so indexing cannot run past data; an empty pattern
    /// matches anywhere.
    /// </summary>
    public static bool AreMatching(byte[] data, int dataIndex, byte[] bytePattern)
    {
        if (data.Length - dataIndex < bytePattern.Length)
        {
            return false;
        }

        for (var i = 0; i < bytePattern.Length; ++i)
        {
            if (data[dataIndex + i] != bytePattern[i])
            {
                return false;
            }
        }

        return true;
    }

    public static int SearchMatch(byte[] data, int startIndex, byte[] bytePattern)
    {
        if (data == null || bytePattern == null || startIndex < 0 || startIndex >= data.Length)
        {
            return NoMatchFound;
        }

        // Scans forward until the pattern matches. Once fewer bytes remain than the pattern holds,
        // AreMatching fails and i runs to data.Length, giving NoMatchFound. An empty pattern
        // returns startIndex.
        var i = startIndex;
        while (!AreMatching(data, i, bytePattern) && i < data.Length) ++i;
        if (i >= data.Length)
        {
            return NoMatchFound;
        }

        return i;
    }
}
