/*
 * Parses a small block of a V8.1 jb5 file: two raw bytes kept for the debug dump, then an int16
 * count of other samples, advancing the shared index by four bytes in all.
 */
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V81MasterSampleToSampleTransition : Jb5V8Base
    {
        /// <summary>
        /// Stays -1 until Initialize has read the count.
        /// </summary>
        public int NumberOfOtherSamples { get; private set; } = -1;

        public Jb5V81MasterSampleToSampleTransition(IColibriLoggerSingleton log) : base(log)
        {
        }

        readonly List<byte> skippedValues = new List<byte>();

        public void Initialize(byte[] data, ref int index)
        {
            AddBytesTo(skippedValues, 2, data, ref index);
            NumberOfOtherSamples = ExtractInt16(data, ref index);
        }

        public override void Serialize(TextWriter file)
        {
            Serialize(file, skippedValues);
            Serialize(file, "NumberOfOtherSamples", NumberOfOtherSamples);
        }
    }
}
