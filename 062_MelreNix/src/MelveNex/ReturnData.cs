/*
 * Reads a device reply as a sequence of tagged values, each one tag byte followed by its bytes.
 * Next<T> has NextValue check that the tag matches the requested type and advance past the value,
 * then converts the bytes starting at posData. NextAsString instead picks the type from the tag
 * and returns the value as invariant-culture text. The class is its own enumerator, so MoveNext,
 * Current and GetEnumerator share one read position, which Reset sets back to the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selratia.Framework;

namespace MelreNix.MelveNex;

/// <summary>
/// Daten vom mac
/// </summary>
public class ReturnData : IEnumerator<string>, IEnumerable
{
    /// <summary>
    /// Raw reply bytes; reads index straight into this array, so reading past its end throws.
    /// </summary>
    private readonly byte[] _return;

    /// <summary>
    /// Text of the last string value decoded by NextValue, which Next&lt;string&gt; returns.
    /// </summary>
    private string valueStr;

    /// <summary>
    /// Index of the first byte of the value just read, right after its tag.
    /// </summary>
    private int posData;

    /// <summary>
    /// Index of the next tag to read.
    /// </summary>
    private int pos;

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ReturnData(byte[] returnData)
    {
        this._return = returnData;
        this.posData = 0;
        this.pos = this.posData;
    }

    // ***************************************************************
    /// <summary>
    /// NextValue
    /// </summary>
    private void NextValue(byte typ)
    {
        int len = 0;
        // The tag is consumed even when it does not match, so a mismatch leaves pos one byte
        // further on.
        byte typr = this._return[this.pos];
        this.pos++;
        this.posData = this.pos;
        if (typr != typ)
        {
            // The message gives the expected tag, then the tag found.
            throw new Exception("Wrong TYPE Soll:" + typ + " Ist:" + typr);
        }

        // Tags 1–2 are one byte, 3–4 two, 5–7 four and 8 eight; any other tag below 9 skips no
        // bytes.
        switch (typ)
        {
            case 1:
            case 2:
                len = 1;
                break;
            case 3:
            case 4:
                len = 2;
                break;
            case 5:
            case 6:
            case 7:
                len = 4;
                break;
            case 8:
                len = 8;
                break;
        }

        if (typ < 9)
        {
            this.pos += len;
        }
        else
        {
            // Tag 9 and above is read as text up to a zero byte or the end of the data, one char
            // per byte; for example, tag 9 followed by 65, 66, 0 gives "AB" and moves pos four
            // bytes.
            StringBuilder sb = new StringBuilder();
            char val = (char)this._return[this.pos];
            while (this.pos < this._return.Length && val != 0)
            {
                sb.Append(val);
                this.pos++;
                val = this.pos < this._return.Length ? 
                    (char)this._return[this.pos] : 
                    (char)0;
            }

            // Steps over the zero terminator; at the end of the data this puts pos one past
            // Length, which MoreData still treats as no more data.
            this.pos++;
            this.valueStr = sb.ToString();
        }
    }

    /// <summary>
    /// Returndaten
    /// </summary>
    public T Next<T>()
    {
        object val;
        if (typeof(T) == typeof(sbyte))
        {
            // Signed byte
            this.NextValue(1);
            // Widened to short so the unsigned byte can be shifted into the signed range, for
            // example 200 becomes 200 − 256 = −56.
            short tmpVal = this._return[this.posData];
            if (tmpVal > 127)
            {
                tmpVal -= 256;
            }

            val = Convert.ToSByte(tmpVal);
        }
        else if (typeof(T) == typeof(byte))
        {
            this.NextValue(2);
            val = this._return[this.posData];
        }
        else if (typeof(T) == typeof(bool))
        {
            this.NextValue(2);
            // Tag 2 is shared with byte, and only a value of exactly 1 counts as true.
            val = this._return[this.posData] == 1;
        }
        else if (typeof(T) == typeof(short))
        {
            this.NextValue(3);
            // BitConverter reads in the running platform's byte order.
            val = BitConverter.ToInt16(this._return, this.posData);
        }
        else if (typeof(T) == typeof(ushort))
        {
            this.NextValue(4);
            val = BitConverter.ToUInt16(this._return, this.posData);
        }
        else if (typeof(T) == typeof(int))
        {
            this.NextValue(5);
            val = BitConverter.ToInt32(this._return, this.posData);
        }
        else if (typeof(T) == typeof(uint))
        {
            this.NextValue(6);
            val = BitConverter.ToUInt32(this._return, this.posData);
        }
        else if (typeof(T) == typeof(float))
        {
            this.NextValue(7);
            val = BitConverter.ToSingle(this._return, this.posData);
        }
        else if (typeof(T) == typeof(double))
        {
            this.NextValue(8);
            val = BitConverter.ToDouble(this._return, this.posData);
        }
        else if (typeof(T) == typeof(string))
        {
            this.NextValue(9);
            val = this.valueStr;
        }
        else if (typeof(T) == typeof(DateTime))
        {
            this.NextValue(8);
            double ts = BitConverter.ToDouble(this._return, this.posData);
            // A value that the Equal helper matches to 0 becomes DateTime.MinValue; any other
            // value is read as an OLE Automation date.
            val = ts.Equal(0) 
                ? DateTime.MinValue 
                : DateTime.FromOADate(ts);
        }
        else
        {
            // Any other T is rejected before anything is read, so the position does not move.
            throw new Exception("Wrong TYPE");
        }

        return (T)val;
    }

    // ***************************************************************
    /// <summary>
    /// Returndaten
    /// </summary>
    public string NextAsString()
    {
        object val;
        // The type is chosen from the next tag without moving past it. An unknown tag returns an
        // empty string and moves to the end, since the length of its value is not known.
        switch (this._return[this.pos])
        {
            case 1:
                val = this.Next<sbyte>();
                break;
            case 2:
                val = this.Next<byte>();
                break;
            case 3:
                val = this.Next<short>();
                break;
            case 4:
                val = this.Next<ushort>();
                break;
            case 5:
                val = this.Next<int>();
                break;
            case 6:
                val = this.Next<uint>();
                break;
            case 7:
                val = this.Next<float>();
                break;
            case 8:
                val = this.Next<double>();
                break;
            case 9:
                val = this.Next<string>();
                break;
            default:
                val = null;
                this.pos = this._return.Length;
                break;
        }

        // The invariant culture keeps a dot as the decimal point, so a float 1.5 becomes "1.5"
        // whatever the current culture is.
        return Convert.ToString(val, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// MoreData
    /// </summary>
    public bool MoreData()
    {
        // True while pos still points inside the data.
        return this._return.Length > this.pos;
    }

    /// <summary>
    /// Dispose method
    /// </summary>
    public void Dispose() { }

    /// <summary>
    /// https://learn.microsoft.com/en-us/dotnet/api/system.collections.ienumerator.movenext
    /// </summary>
    public bool MoveNext()
    {
        if (this.MoreData())
        {
            // Each step decodes the next value of any type and keeps its text as Current; an
            // unknown tag moves to the end, so the following call returns false.
            this.Current = this.NextAsString();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets the enumerator.
    /// </summary>
    public void Reset()
    {
        // Only the position is reset; Current keeps the last value until the next MoveNext.
        this.posData = 0;
        this.pos = this.posData;
    }

    /// <summary>
    /// Gets the current element in the collection.
    /// </summary>
    public string Current { get; private set; }

    object IEnumerator.Current => this.Current;
    public IEnumerator GetEnumerator()
    {
        // Returns this same instance, so enumerating it, for example with foreach, continues from
        // the shared position and moves it instead of starting over.
        return this;
    }
}
