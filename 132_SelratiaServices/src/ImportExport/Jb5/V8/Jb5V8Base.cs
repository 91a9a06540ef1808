/*
 * Shared base for the V8 block parsers. Each subclass reads its block from a byte array through a
 * ref index, which every helper advances past whatever it consumes, and writes a text dump of what
 * it read through Serialize. Strings are found by the FF FE FF marker. Bytes whose meaning is not
 * parsed are copied into lists so the dump can show them as hex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public abstract class Jb5V8Base
    {
        protected readonly IColibriLoggerSingleton Log;
        protected const int UnknownIndex = -1;

        public abstract void Serialize(TextWriter file);

        protected Jb5V8Base(IColibriLoggerSingleton log)
        {
            this.Log = log;
        }

        /// <summary>
        /// Advances the index by two only after a successful parse; on failure the index is left
        /// unchanged and an InvalidOperationException is thrown.
        /// </summary>
        protected int ExtractInt16(byte[] data, ref int index)
        {
            var res = BinaryStreamParser.TryParseInt16(data, index);
            if (!res.HasValue)
            {
                var msg = $"int16 not found at index {index}";
                Log.ErrorFormat(msg);
                throw new InvalidOperationException(msg);
            }

            index += 2;

            return res.Value;

        }

        protected static bool IsAString(IReadOnlyList<byte> data, int index)
        {
            if (null == data) throw new ArgumentNullException("data");
            // Fewer than three remaining bytes cannot hold the marker: with Count 10 and index 8,
            // 10 < 11, so the result is false.
            if (data.Count < index + 3) return false;

            return (
                data[index + 0] == 0xff &&
                data[index + 1] == 0xfe &&
                data[index + 2] == 0xff
            );
        }

        /// <summary>
        /// The scan includes index itself, so a string starting right at index returns index; -1
        /// means no marker appears at or after it.
        /// </summary>
        protected int GetNextStringIndex(byte[] data, int index)
        {
            if (null == data) throw new ArgumentNullException("data");
            for (var res = index; res < data.Length; res++)
            {
                if (IsAString(data, res))
                {
                    return res;
                }
            }

            return -1;
        }

        /// <summary>
        /// Copies the gap between index and the next string marker, leaving index on the marker so
        /// ParseString can follow.
        /// </summary>
        protected void AddBytesUntilNextStringTo(List<byte> skippedValues, byte[] data, ref int index)
        {
            var nextStringIndex = GetNextStringIndex(data, index);
            if (-1 == nextStringIndex)
            {
                var msg = $" Cannot find a next string: {data.Length} {index}";
                Log.Error(msg);
                throw new ArgumentOutOfRangeException(msg);
            }

            var numberOfBytesToSkip = nextStringIndex - index;
            if (0 > numberOfBytesToSkip)
            {
                var msg = $" numberOfBytesToSkip is negative: " +
                          $"Cannot find a next string: {nextStringIndex}-{index}";
                Log.Error(msg);
                throw new ArgumentOutOfRangeException(msg);
            }

            AddBytesTo(skippedValues, numberOfBytesToSkip, data, ref index);
        }

        /// <summary>
        /// Layout: the marker, one length byte, then that many UTF-16 little-endian code units of
        /// two bytes each. A length byte of 255 means the real length is the int16 that follows.
        /// Example: FF FE FF 03 plus six bytes gives a 3-character string and moves index by 10.
        /// </summary>
        protected string ParseString(byte[] data, ref int index)
        {
            if (!IsAString(data, index))
            {
                var msg = $"not a string: wrong start pattern index={index}";
                Log.Error(msg);
                throw new ArgumentException(msg);
            }

            var encoding = new UnicodeEncoding();
            index += 3;
            int length = data[index++];
            if (255 == length) length = ExtractInt16(data, ref index);
            var res = new StringBuilder();
            for (var i = 0; i < length; i++)
            {
                var tmp = encoding.GetString(data, index, 2);
                index += 2;
                res.Append(tmp);
            }

            return res.ToString();

        }

        /// <summary>
        /// Index advances once per copied byte, so reading past the end throws with the index
        /// already moved.
        /// </summary>
        protected static void AddBytesTo(ICollection<byte> bytes, int numberOfBytes, IReadOnlyList<byte> data, ref int index)
        {
            for (var i = 0; i < numberOfBytes; i++)
            {
                bytes.Add(data[index++]);
            }
        }

        /// <summary>
        /// Dump lines use a kind prefix followed by title=value; a null DateTime prints nothing
        /// after '='.
        /// </summary>
        protected static void Serialize(TextWriter file, string title, string aString)
        {
            file.WriteLine("string:  " + title + "=" + aString);
        }

        protected static void Serialize(TextWriter file, string title, DateTime? dateTime)
        {
            file.WriteLine("string:  " + title + "=" + dateTime);
        }

        protected static void Serialize(TextWriter file, string title, int aValue)
        {
            file.WriteLine("int:  " + title + "=" + aValue);
        }


        /// <summary>
        /// Writes the byte count, then each byte as two-digit uppercase hex, for example unknown(2
        /// bytes):  0A FF.
        /// </summary>
        protected static void Serialize(TextWriter file, IReadOnlyCollection<byte> bytes)
        {
            file.Write(@"unknown(" + bytes.Count + " bytes):  ");
            foreach (var i in bytes)
            {
                file.Write(i.ToString("X2"));
                file.Write(" ");
            }

            file.Write($"{file.NewLine}");

        }

        protected static void Serialize(TextWriter file, string title, IEnumerable<double> doubles)
        {
            file.Write("double:  " + title + "=");
            foreach (var aDouble in doubles)
            {
                file.Write(aDouble);
                file.Write(" ");
            }
            file.Write($"{file.NewLine}");
        }

    }
}
