/*
 * Debug helpers that measure elapsed time from class load, turn hex strings into bytes and bytes
 * into hex text, and send the results to Print(string). The tagged and byte-array overloads of
 * Print format their input and pass it through PrintWithTimeStamp.
 */
using System.Linq;
using System.Text;
using System;

namespace ElneVia.Helpers;

public static class Debugger
{
    /// <summary>
    /// Set once during static initialization; every elapsed time printed here is measured from this
    /// moment.
    /// </summary>
    private static DateTime _start = DateTime.Now;

    public static void PrintWithTimeStamp(string text)
    {
        TimeSpan t = DateTime.Now.Subtract(_start);
        Print($"{t}, {t.Ticks}, {text}");
    }

    public static void Print(string message)
    {
    }

    /// <summary>
    /// Reads hex digit pairs that start at even offsets, so "0A1F" gives { 0x0A, 0x1F }. An odd
    /// length makes the final two-character Substring throw, and any non-hex digit throws
    /// FormatException.
    /// </summary>
    public static byte[] StringToByteArray(string hex)
    {
        return (from x in Enumerable.Range(0, hex.Length) where x % 2 == 0 select Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
    }

    /// <summary>
    /// Each byte becomes two uppercase hex digits and a space, so { 0x0A, 0xFF } gives "0A FF ";
    /// null gives an empty string.
    /// </summary>
    public static string ByteArrayToHexString(byte[]? buffer)
    {
        string charHex = "0123456789ABCDEF";

        string tempString = "";
        if (buffer != null)
            foreach (int ch in buffer)
            {
                char[] chars = { charHex[(ch & 0xF0) >> 4], charHex[ch & 0x0F], ' ' };
                tempString += new string(chars);
            }

        return tempString;
    }

    public static void Print(string tag, byte[] buffer)
    {
        TimeSpan t = DateTime.Now.Subtract(_start);
        PrintWithTimeStamp($"{t}, {t.Ticks}, {tag}{ByteArrayToHexString(buffer)}");
    }

    public static void Print(string tag, byte[] message, int upto, bool asASCII = false)
    {
        byte[] tagMessage = Encoding.UTF8.GetBytes(tag);

        // The tag's bytes are prepended and upto is widened by their count, so the whole tag is
        // always printed along with the first upto message bytes.
        Print(tagMessage.Concat(message).ToArray(), tagMessage.Length + upto, asASCII);
    }

    public static void Print(byte[] message, int upto, bool asASCII = false)
    {
        if (asASCII) PrintWithTimeStamp(new string(Encoding.UTF8.GetChars(message, 0, upto)));
        else
        {
            string charHex = "0123456789ABCDEF";

            string tempString = "";
            for (int ctr = 0; ctr < upto; ctr++)
            {
                char[] chars = { '0', 'x', charHex[(message[ctr] & 0xF0) >> 4], charHex[message[ctr] & 0x0F], ',' };
                tempString += new string(chars);
            }

            PrintWithTimeStamp(tempString);
        }
    }

    /// <summary>
    /// Reports the milliseconds from the Seconds and Milliseconds parts (1.25 s gives 1250), then
    /// resets start so the next call measures the next interval.
    /// </summary>
    public static void Time(string text, ref DateTime start)
    {
        TimeSpan t = DateTime.Now.Subtract(start);
        var timeMS = t.Seconds * 1000 + t.Milliseconds;
        PrintWithTimeStamp($"Time: {text} {timeMS} ms");
        start = DateTime.Now;
    }
}
