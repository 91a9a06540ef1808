/*
 * Reads a fixed-width byte field as text, one char per byte, then drops surrounding whitespace and
 * NUL padding.
 */
using System.IO;

namespace Selratia.Services.Serialization;

public static class BinaryReaderExtensions
{
    public static string ReadStringTrimmed(
        this BinaryReader binaryReader,
        int count)
    {
        byte[] buffer = binaryReader.ReadBytes(count);
        // Only a read of zero bytes, as at end of stream or with count 0, gives null rather than
        // an empty string.
        if (buffer.Length == 0) return null;

        var charArray = new char[count];
        for (int i = 0; i < count; i++)
        {
            charArray[i] = System.Convert.ToChar(buffer[i]);
        }
        return new string(charArray).Trim().Trim('\0');
    }
}
