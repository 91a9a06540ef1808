using System;
using System.Collections.Generic;

namespace MelreNix.MelveNex;

/// <summary>
/// The reply buffer of one device command. The device library fills RawData and reports how many
/// bytes it wrote (RawDataLength); Data is those bytes decoded as the tagged values ReturnData
/// reads (tag 1 sbyte, 2 byte, 3 short, 4 ushort, 5 int, 6 uint, 7 float, 8 double, 9 string),
/// one list entry per value.
/// </summary>
public class BycMacResponse
{
    /// <summary>
    /// The largest reply buffer the commands use (a standard's reply), taken for the commands whose
    /// reply is not read.
    /// </summary>
    private const int DefaultSize = 8000;

    private IList<object>? data;

    public BycMacResponse() : this(DefaultSize)
    {
    }

    public BycMacResponse(int size)
    {
        RawData = new byte[size];
    }

    public byte[] RawData { get; }

    public int RawDataLength { get; set; }

    /// <summary>
    /// Decoded on first read from the RawDataLength bytes written; empty before any reply.
    /// </summary>
    public IList<object> Data => data ??= Decode();

    private IList<object> Decode()
    {
        var bytes = new byte[RawDataLength];
        Array.Copy(RawData, bytes, RawDataLength);
        var reader = new ReturnData(bytes);
        var result = new List<object>();
        var pos = 0;
        while (reader.MoreData())
        {
            object value;
            switch (bytes[pos])
            {
                case 1: value = reader.Next<sbyte>(); pos += 2; break;
                case 2: value = reader.Next<byte>(); pos += 2; break;
                case 3: value = reader.Next<short>(); pos += 3; break;
                case 4: value = reader.Next<ushort>(); pos += 3; break;
                case 5: value = reader.Next<int>(); pos += 5; break;
                case 6: value = reader.Next<uint>(); pos += 5; break;
                case 7: value = reader.Next<float>(); pos += 5; break;
                case 8: value = reader.Next<double>(); pos += 9; break;
                case 9:
                    var text = reader.Next<string>();
                    // The tag, one byte per character and the terminator.
                    value = text;
                    pos += text.Length + 2;
                    break;
                default: return result;
            }

            result.Add(value);
        }

        return result;
    }

    /// <summary>
    /// A count followed by that many strings, one slot each.
    /// </summary>
    protected IList<string> GetStringList(int offsetOfCount)
    {
        var count = Convert.ToInt32(Data[offsetOfCount]);
        var result = new List<string>(count);
        for (var i = 0; i < count; i++)
        {
            result.Add((string)Data[offsetOfCount + 1 + i]);
        }

        return result;
    }

    /// <summary>
    /// A date sent as separate fields (SendDateTimeRsp: a short and six 2-byte fields). The order
    /// and meaning of those fields are not in the tree, so a date is not read from them.
    /// </summary>
    public DateTime GetDateTime(int offset)
    {
        throw new NotSupportedException("The device's date layout is not known.");
    }
}
