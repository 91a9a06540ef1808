/*
 * Parses one colorant block of a V8 jb5 file. The block holds fixed header bytes, an 8-character
 * colorant set id, a 4-byte id and a 56-byte zero-terminated name, followed by a run of strings
 * mixed with unparsed byte gaps. Gaps and strings are kept in order as Jb5V8SkippedValues and
 * Jb5V8String elements, and Serialize replays them after the header fields for the debug dump.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8Colorant : Jb5V8Base
    {
        private string colorantSetId;
        private string id;
        private string name;
        private const int MaxNameLength = 56;

        /// <summary>
        /// The set id takes each of 8 bytes as one char. The id prints the next 4 bytes in reverse
        /// order as hex, so bytes 01 02 03 04 give "04030201". Moves index by 12 in all.
        /// </summary>
        private void ExtractIds(byte[] data, ref int index)
        {
            var colorantSetIdStringBuilder = new StringBuilder();
            for (var i = 0; i < 8; i++)
            {
                colorantSetIdStringBuilder.Append((char) (data[index]));
                index += 1;
            }

            colorantSetId = colorantSetIdStringBuilder.ToString();

            var idStringBuilder = new StringBuilder();
            idStringBuilder.Append(data[index+3].ToString("X2"));
            idStringBuilder.Append(data[index+2].ToString("X2"));
            idStringBuilder.Append(data[index+1].ToString("X2"));
            idStringBuilder.Append(data[index+0].ToString("X2"));
            id = idStringBuilder.ToString();
            index += 4;
        }

        public Jb5V8Colorant(IColibriLoggerSingleton log) : base(log)
        {
        }

        readonly List<byte> skippedValues0 = new List<byte>();
        readonly List<byte> skippedValues1 = new List<byte>();
        readonly List<byte> skippedValues2 = new List<byte>();
        readonly List<Jb5V8Base> elements = new List<Jb5V8Base>();

        public void Initialize(byte[] data, ref int index)
        {
            AddBytesTo(skippedValues0, 4, data, ref index);
            AddBytesTo(skippedValues1, 1, data, ref index);
            ExtractIds(data, ref index);
            AddBytesTo(skippedValues2, 12, data, ref index);

            // The name is read using a copy of the index, and index then skips the full 56 bytes
            // whatever the name's length.
            var startNameIndex = index;
            name = BinaryStreamParser.TryParseAsciiUntilZeroTerminal(data, ref startNameIndex, MaxNameLength);
            index += MaxNameLength;

            var counter = 0;
            var missingStringCounter = 0;
            // Up to 100 rounds of an optional gap plus one string. missingStringCounter counts
            // consecutive rounds in which a string starts right at index and resets on any gap. On
            // the 41st such round the loop stops before parsing that string, leaving it for the
            // loop below.
            for (var i = 0; i < 100; i++)
            {
                var nextStringIndex = GetNextStringIndex(data, index);
                if (-1 == nextStringIndex || nextStringIndex < index)
                {
                    // No further string: Initialize returns and keeps what it has parsed so far,
                    // and the second loop is skipped.
                    Log.ErrorFormat(" cannot find nextStringIndex: index={0}", index);
                    return;
                }
                var remainingValues = nextStringIndex - index;

                if (0 == remainingValues)
                {
                    missingStringCounter += 1;
                    if (missingStringCounter > 40)
                        break;
                }

                if (0 < remainingValues)
                {
                    missingStringCounter = 0;
                    ParseAndAddBytes(data, ref index, remainingValues);
                }

                ParseAndAddString(data, ref index, "NoName" + (counter++));
            }

            // Reads up to 100 more strings that follow back to back; their numbering continues
            // from counter.
            for (var i = 0; i < 100; i++)
            {
                if (!IsAString(data, index)) break;
                ParseAndAddString(data, ref index, "NoName" + (counter++));
            }
        }

        private void ParseAndAddBytes(byte[] data, ref int index, int numberOfValuesToSkip)
        {
            var jb5V8SkippedValues = new Jb5V8SkippedValues(Log, numberOfValuesToSkip);
            jb5V8SkippedValues.Initialize(data, ref index);
            elements.Add(jb5V8SkippedValues);
        }

        private void ParseAndAddString(byte[] data, ref int index, string stringName)
        {
            var readString = new Jb5V8String(Log, stringName);
            readString.Initialize(data, ref index);
            elements.Add(readString);
        }

        public override void Serialize(TextWriter file)
        {
            Serialize(file, skippedValues0);
            Serialize(file, skippedValues1);
            Serialize(file, "colorantSetId", colorantSetId);
            Serialize(file, "Id", id);
            Serialize(file, "Name", name);

            foreach (var element in elements)
            {
                element.Serialize(file);
            }
        }
    }
}
