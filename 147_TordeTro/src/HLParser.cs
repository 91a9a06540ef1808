/*
 * Encodes and decodes the fields of command and reply bodies as fixed-width uppercase hex text.
 * Each item setter appends to command, which CommandString returns and then clears. Each item
 * getter reads from response at offset and moves offset forward, so items must be read in the
 * order they were written. Setting ResponseString rewinds offset to the start.
 */
using System;
using System.Globalization;

namespace TordeTro;

public class HLParser
{
    private string command;
    private string response;
    private int offset;

    /// <summary>
    /// Reading empties the builder; before any append or ResetBuilder, command is null, so the
    /// result is null.
    /// </summary>
    public string CommandString
    {
        get
        {
            string s = command;
            command = "";
            return s;
        }
    }

    public string ResponseString
    {
        get { return response; }
        set
        {
            response = value;
            offset = 0;
        }
    }

    public bool BooleanItem
    {
        get
        {
            var response1 = response.Substring(offset, 1);
            // Only 0 reads as false; any other character counts as true.
            var fUl = !response1.StartsWith("0");

            offset += 1;
            return fUl;
        }

        set { command += value ? "1" : "0"; }
    }

    public int NibbleItem
    {
        get
        {
            int x = int.Parse(response.Substring(offset, 1), NumberStyles.HexNumber);
            offset += 1;
            return x;
        }

        set
        {
            int x = value & 0x000F;
            command += x.ToString("X1");
        }
    }

    public int ByteItem
    {
        get
        {
            int x = int.Parse(response.Substring(offset, 2), NumberStyles.HexNumber);
            offset += 2;
            return x;
        }

        set
        {
            int x = value & 0x00FF;
            command += x.ToString("X2");
        }
    }

    public int ShortItem
    {
        get
        {
            int x = int.Parse(response.Substring(offset, 3), NumberStyles.HexNumber);
            offset += 3;
            return x;
        }

        set
        {
            // Masked to 12 bits, so 4096 is written as 000.
            int x = value & 0x0FFF;
            command += x.ToString("X3");
        }
    }

    public int IntegerItem
    {
        get
        {
            int x = int.Parse(response.Substring(offset, 4), NumberStyles.HexNumber);

            offset += 4;
            return x;
        }

        set
        {
            // Negative values keep only their low 16 bits: -1 is written as FFFF and reads back as
            // 65535.
            int x = value & 0x0000FFFF;

            command += x.ToString("X4");
        }
    }

    public long UnsignedItem
    {
        get
        {
            long x = long.Parse(response.Substring(offset, 4), NumberStyles.HexNumber);

            offset += 4;
            return x;
        }

        set
        {
            long x = value & 0x0000FFFF;
            command += x.ToString("X4");
        }
    }

    public long LongItem
    {
        get
        {
            // Eight hex digits are parsed into a long, so values come back between 0 and
            // 4294967295.
            long x = long.Parse(response.Substring(offset, 8), NumberStyles.HexNumber);

            offset += 8;
            return x;
        }

        set
        {
            long x = value & 0x00000000FFFFFFFF;
            command += x.ToString("X8");
        }
    }

    public float SingleItem
    {
        get
        {
            // The eight hex digits are the float's bit pattern: 3F800000 gives 1.0, and FFFFFFFF
            // parses as -1 in an int, so the sign bit survives.
            int x = int.Parse(response.Substring(offset, 8), NumberStyles.HexNumber);
            offset += 8;
            return BitConverter.ToSingle(BitConverter.GetBytes(x), 0);
        }
    }

    public string LiteralItem
    {
        get
        {
            string x = response.Substring(offset, 1);
            offset += 1;
            return x;
        }

        // Appended as is with no length prefix, unlike StringItem.
        set { command += value; }
    }

    public string StringItem
    {
        get
        {
            // The three-digit length prefix is read first, and reading it moves offset past it.
            int n = ShortItem;
            string s = response.Substring(offset, n);
            offset += n;
            return s;
        }

        set
        {
            // Writes a three-hex-digit length and then the text, so Hi becomes 002Hi; above 4095
            // the prefix loses its high bits, but the whole text is still added.
            ShortItem = value.Length;
            LiteralItem = value;
        }
    }

    public void ResetBuilder()
    {
        command = "";
    }

    /// <summary>
    /// Rewinds so the same response can be read again from the start.
    /// </summary>
    public void ResetParser()
    {
        offset = 0;
    }

    /// <summary>
    /// Moves offset by jump, backward when jump is negative but never before 0, and returns this so
    /// calls can be chained.
    /// </summary>
    public HLParser SkipItem(int jump)
    {
        offset += jump;
        offset = (offset < 0) ? 0 : offset;
        return this;
    }

    public bool IsEmpty
    {
        get { return response.Length == 0; }
    }

    /// <summary>
    /// True while unread characters remain at or after offset.
    /// </summary>
    public bool HasMore
    {
        get { return offset < response.Length; }
    }
}
