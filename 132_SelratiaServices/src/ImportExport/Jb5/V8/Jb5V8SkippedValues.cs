/*
 * Copies a fixed number of raw bytes, set at construction, from the byte stream at the shared
 * index. Serialize writes them unchanged to the text dump, so uninterpreted parts of a record
 * still appear in order.
 */
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Services;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8SkippedValues : Jb5V8Base
    {
        private readonly int numberOfValuesToSkip;
        private readonly List<byte> skippedValues = new List<byte>();

        public Jb5V8SkippedValues(IColibriLoggerSingleton log, int numberOfValuesToSkip)
            : base(log)
        {
            this.numberOfValuesToSkip = numberOfValuesToSkip;
        }

        public void Initialize(byte[] data, ref int index)
        {
            AddBytesTo(skippedValues, numberOfValuesToSkip, data, ref index);
        }

        public override void Serialize(TextWriter file)
        {
            Serialize(file, skippedValues);
        }
    }
}
