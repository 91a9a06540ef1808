/*
 * Builds outgoing commands and reads incoming responses in a fixed-width hexadecimal text
 * encoding. Setters of the typed Item properties append to a pending command, which CommandString
 * hands out and clears in one read. Assigning ResponseString rewinds a read cursor, and each
 * getter consumes its field width from it, so fields must be read in the order they were sent.
 * Widths in characters: Boolean, Nibble and Literal 1, Byte 2, Short 3, Integer and Unsigned 4,
 * Long and Single 8, String 3 plus its length.
 */
using System;
using System.Globalization;

namespace Selratia.Spectrometer.Private.Services;

public class SelreRelParser
{
   
    /// <summary>
    /// Reading returns the built command and empties the builder, so a second read gives "".
    /// </summary>
    public string CommandString
    {
        get
        {
            string hold = this.command;
            this.command = "";
            return hold;
        }
    }

    public string ResponseString
    {
        get
        {
            return this.response;
        }
        set
        {
            this.response = value;
            this.offset = 0;
        }
    }

    public bool BooleanItem
    {
        get
        {
            // Only a "0" means false; any other character reads as true.
            bool datum = !this.response.Substring(this.offset, 1).StartsWith("0");
            this.offset++;
            return datum;
        }
        set
        {
            this.command = this.command + (value ? "1" : "0");
        }
    }

    public int NibbleItem
    {
        get
        {
            // Getters throw when fewer characters remain than the field needs, or on non-hex text;
            // the cursor advances only after a successful parse.
            int datum = int.Parse(this.response.Substring(this.offset, 1), NumberStyles.HexNumber);
            this.offset++;
            return datum;
        }
        set
        {
            int datum = value & 0xF;
            this.command = this.command + datum.ToString("X1");
        }
    }

    public int ByteItem
    {
        get
        {
            int datum = int.Parse(this.response.Substring(this.offset, 2), NumberStyles.HexNumber);
            this.offset += 2;
            return datum;
        }
        set
        {
            // Values are masked to the field width, e.g. 0x1AB becomes "AB" and -1 becomes "FF";
            // reading back gives non-negative numbers, so "FF" is 255.
            int datum = value & 0xFF;
            this.command = this.command + datum.ToString("X2");
        }
    }

    public int ShortItem
    {
        get
        {
            int datum = int.Parse(this.response.Substring(this.offset, 3), NumberStyles.HexNumber);
            this.offset += 3;
            return datum;
        }
        set
        {
            int datum = value & 0xFFF;
            this.command = this.command + datum.ToString("X3");
        }
    }

    public int IntegerItem
    {
        get
        {
            int datum = int.Parse(this.response.Substring(this.offset, 4), NumberStyles.HexNumber);
            this.offset += 4;
            return datum;
        }
        set
        {
            int datum = value & 0xFFFF;
            this.command = this.command + datum.ToString("X4");
        }
    }

    public long UnsignedItem
    {
        get
        {
            // Parsed as long, so "FFFF" reads 65535; the setter likewise keeps only the low 16
            // bits.
            long datum = long.Parse(this.response.Substring(this.offset, 4), NumberStyles.HexNumber);
            this.offset += 4;
            return datum;
        }
        set
        {
            long datum = value & 0xFFFFL;
            this.command = this.command + datum.ToString("X4");
        }
    }

    public long LongItem
    {
        get
        {
            // Eight hex digits fit a long without a sign, so "FFFFFFFF" reads 4294967295.
            long datum = long.Parse(this.response.Substring(this.offset, 8), NumberStyles.HexNumber);
            this.offset += 8;
            return datum;
        }
        set
        {
            long datum = value & 0xFFFFFFFFL;
            this.command = this.command + datum.ToString("X8");
        }
    }

    public float SingleItem
    {
        get
        {
            // The eight digits are the float's bit pattern: hex parsing into int keeps all 32
            // bits, and GetBytes and ToSingle use the same byte order, so "3F800000" reads 1.0.
            int val = int.Parse(this.response.Substring(this.offset, 8), NumberStyles.HexNumber);
            this.offset += 8;
            return BitConverter.ToSingle(BitConverter.GetBytes(val), 0);
        }
    }

    public string LiteralItem
    {
        get
        {
            string datum = this.response.Substring(this.offset, 1);
            this.offset++;
            return datum;
        }
        set
        {
            // Appends the string as is, with no length prefix; StringItem adds that prefix.
            this.command = this.command + value;
        }
    }

    public string StringItem
    {
        get
        {
            // Reads a 3-digit hex length, then that many raw characters, e.g. "003abc" yields
            // "abc".
            int length = this.ShortItem;
            string datum = this.response.Substring(this.offset, length);
            this.offset += length;
            return datum;
        }
        set
        {
            // The prefix is masked to 0xFFF, so it holds at most 4095.
            this.ShortItem = value.Length;
            this.LiteralItem = value;
        }
    }

    public void ResetBuilder()
    {
        this.command = "";
    }

    public void ResetParser()
    {
        this.offset = 0;
    }

    /// <summary>
    /// Moves the cursor by jump, which may be negative, clamping at 0 but not at the end; returns
    /// this for chaining.
    /// </summary>
    public SelreRelParser SkipItem(int jump)
    {
        offset += jump;
        if (offset < 0) offset = 0;
        return this;
    }

    public bool IsEmpty
    {
        get
        {
            return this.response.Length == 0;
        }
    }

    public bool HasMore
    {
        get
        {
            return this.offset < this.response.Length;
        }
    }

    /// <summary>
    /// command collects setter output; offset is the read cursor into response, advanced by each
    /// getter.
    /// </summary>
    private string command = "";
    private string response = "";
    private int offset = 0;
}
