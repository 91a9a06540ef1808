/*
 * Converts values to and from the fixed-width hexadecimal text fields of a message. Each reader
 * takes one field from the response at offset and advances offset past it, so a caller decodes a
 * message by calling readers in its exact field order while sharing one offset variable. Each From
 * method builds the matching text for outgoing messages. Fields are 1, 2, 3, 4 or 8 hex characters
 * wide, and strings carry a three-digit length prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TelbeTro.Services;

internal static class M3ApCommandParser
{
	/// <summary>
	/// Only a leading '0' reads as false; any other character, such as '1' or 'F', reads as true.
	/// </summary>
	public static bool BooleanItem(string response, ref int offset)
	{
		var result = !response.Substring(offset, 1).StartsWith("0");
		offset += 1;
		return result;
	}

	public static string FromBool(bool boolean)
	{
		return boolean ? "1" : "0";
	}

	/// <summary>
	/// In this and the other numeric readers, short input makes Substring throw and non-hex text
	/// makes Parse throw; offset moves only after the parse succeeds, so it is unchanged on
	/// failure.
	/// </summary>
	public static int NibbleItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 1);
		var result = int.Parse(subString, NumberStyles.HexNumber);
		offset += 1;
		return result;
	}

	public static string FromNibbleItem(byte nibbleItem)
	{
		return (nibbleItem & 0xF).ToString("X1");
	}

	public static int ByteItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 2);
		var result = int.Parse(subString, NumberStyles.HexNumber);
		offset += 2;
		return result;
	}

	public static string FromByte(byte byteItem)
	{
		return (byteItem & 0xFF).ToString("X2");
	}

	public static int ShortItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 3);
		var result = int.Parse(subString, NumberStyles.HexNumber);
		offset += 3;
		return result;
	}

	/// <summary>
	/// Keeps the low 12 bits, so -1 is written as "FFF".
	/// </summary>
	public static string FromShort(short shortItem)
	{
		return (shortItem & 0xFFF).ToString("X3");
	}

	public static int IntegerItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 4);
		var result = int.Parse(subString, NumberStyles.HexNumber);
		offset += 4;
		return result;
	}

	/// <summary>
	/// Keeps the low 16 bits: 70000 (0x11170) is written as "1170".
	/// </summary>
	public static string FromInteger(int integer)
	{
		return (integer & 0xFFFF).ToString("X4");
	}

	public static long UnsignedItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 4);
		var result = long.Parse(subString, NumberStyles.HexNumber);
		offset += 4;
		return result;
	}

	public static long LongItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 8);
		var result = long.Parse(subString, NumberStyles.HexNumber);
		offset += 8;
		return result;
	}

	public static string FromLong(long longItem)
	{
		return (longItem & 0xFFFFFFFFL).ToString("X8");
	}

	/// <summary>
	/// Writes only the low 32 bits of Ticks, as eight hex digits.
	/// </summary>
	public static string FromDateTime(DateTime dateTime)
	{
		return FromLong(dateTime.Ticks);
	}

	/// <summary>
	/// Reinterprets the eight hex digits as IEEE 754 single-precision bits: "3F800000" yields 1.0.
	/// Values above 7FFFFFFF parse to a negative int with the same bit pattern.
	/// </summary>
	public static float SingleItem(string response, ref int offset)
	{
		var subString = response.Substring(offset, 8);
		var subNumber = int.Parse(subString, NumberStyles.HexNumber);
		var result = BitConverter.ToSingle(BitConverter.GetBytes(subNumber), 0);
		offset += 8;
		return result;
	}

	/// <summary>
	/// Inverse of SingleItem: -1.0f has bits BF800000, and the negative int is sign-extended in
	/// FromLong, where the mask restores "BF800000".
	/// </summary>
	public static string FromSingleItem(float single)
	{
		return FromLong(BitConverter.ToInt32(BitConverter.GetBytes(single), 0));
	}

	/// <summary>
	/// Advances offset by 8 per float; a zero or negative count returns an empty array.
	/// </summary>
	public static float[] SingleItems(string response, int numFloats, ref int offset)
	{
		var list = new List<float>();
		for (var i = 0; i < numFloats; i++)
		{
			list.Add(SingleItem(response, ref offset));
		}

		return list.ToArray();
	}

	/// <summary>
	/// No count prefix is written, so a reader must know the element count; an empty array gives
	/// "".
	/// </summary>
	public static string FromSingleItems(float[] floats)
	{
		var result = new Queue<string>(floats.Length * 4);
		foreach (var itsFloat in floats)
		{
			result.Enqueue(FromSingleItem(itsFloat));
		}

		return string.Concat(result);
	}

	public static string LiteralItem(string response, ref int offset)
	{
		var result = response.Substring(offset, 1);
		offset += 1;
		return result;
	}

	/// <summary>
	/// "005HELLO" yields "HELLO" and moves offset by 8.
	/// </summary>
	public static string StringItem(string response, ref int offset)
	{
        var subString = ShortItem(response, ref offset);
		return StringItemWithKnownLength(response, subString, ref offset);
	}

	/// <summary>
	/// Null or empty text writes nothing, not even a length prefix. Convert.ToByte limits the
	/// length to 255, so "HELLO" becomes "005HELLO" and longer text throws an Exception wrapping
	/// the overflow.
	/// </summary>
	public static string FromString(string? str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return "";
		}

		var length = str.Length;

		try
		{
			return FromShort(Convert.ToByte(length)) + str;
		}
		catch (OverflowException ex)
		{
			throw new Exception($"Given message '{str}' is too long ({length}) to be sent!", ex);
		}
	}

	public static string StringItemWithKnownLength(string response, int length, ref int offset)
	{
		var result = response.Substring(offset, length);
		offset += length;
		return result;
	}

	/// <summary>
	/// A negative jump moves back, clamped at 0.
	/// </summary>
	public static void SkipItem(int jump, ref int offset)
	{
		offset += jump;
		if (offset < 0)
		{
			offset = 0;
		}
	}

	public static bool IsEmpty(string response, ref int offset)
	{
		return response.Length == 0;
	}

	public static bool HasMore(string response, ref int offset)
	{
		return offset < response.Length;
	}
}
