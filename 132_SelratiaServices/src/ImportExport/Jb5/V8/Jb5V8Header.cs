/*
 * Reads the opening block of a Jb5 V8 file: a one-byte version, then seven strings with two
 * skipped byte runs between them, advancing the index passed by reference. Serialize writes the
 * same values as text in read order.
 */
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8Header : Jb5V8Base
    {
        private readonly List<byte> skippedValues0 = new();
        private readonly List<byte> skippedValues1 = new();
        private string s1;
        private string s2;
        private string s3;
        private string s4;
        private string s5;
        private string s6;
        private string s7;
        private int version;

        public Jb5V8Header(IColibriLoggerSingleton log) : base(log) { }

        /// <summary>
        /// There is no try/catch, so unlike the footer, any exception from a read reaches the
        /// caller.
        /// </summary>
        public void Initialize(byte[] data, ref int index)
        {
            // The version is a single byte taken directly, with index moved by one, instead of a
            // read through the base helpers.
            version = data[index++];
            s1 = ParseString(data, ref index);
            AddBytesTo(skippedValues0, 8, data, ref index);
            s2 = ParseString(data, ref index);
            s3 = ParseString(data, ref index);
            s4 = ParseString(data, ref index);
            // Second skipped run with the same count as the first, separating s4 from s5.
            AddBytesTo(skippedValues1, 8, data, ref index);
            s5 = ParseString(data, ref index);
            s6 = ParseString(data, ref index);
            s7 = ParseString(data, ref index);
        }

        /// <summary>
        /// Output order matches Initialize so the text follows the byte layout.
        /// </summary>
        public override void Serialize(TextWriter file)
        {
            Serialize(file, nameof(version), version);
            Serialize(file, nameof(s1), s1);
            Serialize(file, skippedValues0);
            Serialize(file, nameof(s2), s2);
            Serialize(file, nameof(s3), s3);
            Serialize(file, nameof(s4), s4);
            Serialize(file, skippedValues1);
            Serialize(file, nameof(s5), s5);
            Serialize(file, nameof(s6), s6);
            Serialize(file, nameof(s7), s7);
        }
    }
}
