/*
 * Parses a colorant set descriptor of a V8 jb5 file in fixed stages. These are 17 header bytes, 63
 * strings each possibly preceded by a byte gap, a 4-byte gap and an int16 colorant count, and 50
 * strings per colorant. After them come one more string, 6 bytes, any back-to-back strings, and
 * one final byte. If a stage cannot find a string marker, it logs and Initialize returns with the
 * elements read so far.
 */
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8ColorantSetDescriptor : Jb5V8Base
    {
        /// <summary>
        /// Read after the first 63 strings, but Serialize writes it before all the elements.
        /// </summary>
        private int numberOfCorrespondingColorants;

        public Jb5V8ColorantSetDescriptor(IColibriLoggerSingleton log) : base(log)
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
            AddBytesTo(skippedValues2, 12, data, ref index);

            var counter = 0;
            // After this loop counter is 63, so the later strings are named from NoName63 on.
            for (var i = 0; i < 63; i++)
            {
                var nextStringIndex = GetNextStringIndex(data, index);
                if (-1 == nextStringIndex)
                {
                    Log.ErrorFormat(" cannot find nextStringIndex: index={0}", index);
                    return;
                }
                var remainingValues = nextStringIndex - index;
                if (0 < remainingValues)
                {
                    ParseAndAddBytes(data, ref index, remainingValues);
                }

                ParseAndAddString(data, ref index, "NoName" + (counter++));
            }


            ParseAndAddBytes(data, ref index, 4);
            // A zero or negative count skips the per-colorant loop.
            numberOfCorrespondingColorants = ExtractInt16(data, ref index);

            // Each colorant adds 50 strings named "Colorant{i} string {j}"; for 2 colorants that
            // is 100 strings.
            for (var i = 0; i < numberOfCorrespondingColorants; i++)
            {
                for (var j = 0; j < 50; j++)
                {
                    var nextStringIndex = GetNextStringIndex(data, index);
                    if (-1 == nextStringIndex)
                    {
                        Log.ErrorFormat(" cannot find nextStringIndex: index={0}", index);
                        return;
                    }
                    var remainingValues = nextStringIndex - index;
                    if (0 < remainingValues)
                    {
                        ParseAndAddBytes(data, ref index, remainingValues);
                    }
                    ParseAndAddString(data, ref index, "Colorant" + i + " string " + j);
                }
            }

            var nextStringIndex1 = GetNextStringIndex(data, index);
            if (-1 == nextStringIndex1)
            {
                Log.ErrorFormat(" cannot find nextStringIndex: index={0}",index );
                return;
            }
            var remainingValues1 = nextStringIndex1 - index;
            if (0 < remainingValues1)
            {
                ParseAndAddBytes(data, ref index, remainingValues1);
            }

            ParseAndAddString(data, ref index, "NoName" + (counter++));

            // Fixed six-byte gap, then strings for as long as a marker sits right at index.
            ParseAndAddBytes(data, ref index, 6);
            while (IsAString(data, index))
            {
                ParseAndAddString(data, ref index, "NoName" + (counter++));
            }

            // Consumes one more byte after those strings.
            ParseAndAddBytes(data, ref index, 1);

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
            Serialize(file, skippedValues2);
            Serialize(file, "numberOfCorrespondingColorants", numberOfCorrespondingColorants);

            foreach (var element in elements)
            {
                element.Serialize(file);
            }
        }

    }
}
