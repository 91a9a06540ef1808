/*
 * Writes text as a fixed-width field of exactly size chars, cutting longer text and padding
 * shorter text with filler or NUL chars.
 */
using System;
using System.IO;
using System.Text;

namespace Selratia.Services.Serialization;

public static class BinaryWriterExtensions
{
    public static void WriteStringTrimmed(
        this BinaryWriter binaryWriter,
        string text,
        int size,
        char filler = '\u0000')
    {
        // Round-tripping through ASCII turns every non-ASCII char into '?', so each written char
        // is ASCII; null text is written as padding only.
        byte[] bytes = Encoding.ASCII.GetBytes(text ?? String.Empty);
        text = System.Text.Encoding.Default.GetString(bytes);
        var charBuffer = new char[size];

        int textLength = 0;
        if (!String.IsNullOrEmpty(text)) textLength = text.Length;

        if (textLength >= size)
        {
            charBuffer = text.ToCharArray(0, size);
        }
        else
        {
            for (int i = 0; i < size; i++)
            {
                if (i < textLength)
                {
                    charBuffer[i] = text[i];
                }
                else
                {
                    // With the default NUL filler nothing is assigned, because a new char array
                    // already holds '\0'; e.g. "AB" with size 4 and filler ' ' writes "AB  ".
                    if (!filler.Equals('\u0000'))
                    {
                        charBuffer[i] = filler;
                    }
                }
            }
        }

        binaryWriter.Write(charBuffer);
    }
}
