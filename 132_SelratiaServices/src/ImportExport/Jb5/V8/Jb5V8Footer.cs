/*
 * Reads the trailing block of a Jb5 V8 file from a byte array and writes it back out as text.
 * Initialize walks the array in one fixed order. It alternates string reads with runs of bytes
 * kept in the skippedValues lists; some runs have a fixed count and others run up to the next
 * string. The index is passed by reference, so each read starts where the last one stopped and the
 * caller sees the final position. Serialize emits the same fields in the same order, so the text
 * mirrors the byte layout, and only the three custom property group names are public.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8Footer : Jb5V8Base
    {
        /// <summary>
        /// Raw bytes between the parsed strings, kept so Serialize can print them in place; each
        /// list is filled by exactly one call in Initialize.
        /// </summary>
        private readonly List<byte> skippedValues0 = new();
        private readonly List<byte> skippedValues1 = new();
        private readonly List<byte> skippedValues2 = new();
        private readonly List<byte> skippedValues3 = new();
        private readonly List<byte> skippedValues4 = new();
        private readonly List<byte> skippedValues5 = new();
        private readonly List<byte> skippedValues6 = new();
        private readonly List<byte> skippedValues7 = new();
        private readonly List<byte> skippedValues8 = new();
        private readonly List<byte> skippedValues9 = new();
        private readonly List<byte> skippedValues10 = new();
        private readonly List<byte> skippedValues11 = new();
        private readonly List<byte> skippedValues12 = new();
        private readonly List<byte> skippedValues13 = new();
        private readonly List<byte> skippedValues14 = new();
        private readonly List<byte> skippedValues15 = new();
        private readonly List<byte> skippedValues16 = new();
        private readonly List<byte> skippedValues17 = new();
        private readonly List<byte> skippedValues18 = new();
        private readonly List<byte> skippedValues19 = new();
        /// <summary>
        /// Leading 16-bit value read before anything else and printed first by Serialize.
        /// </summary>
        private int intValue1;

        /// <summary>
        /// Numbered by read position in Initialize, not by declaration order: s1 is read first and
        /// s36 last.
        /// </summary>
        private string s1;
        private string s10;
        private string s11;
        private string s12;
        private string s13;
        private string s14;
        private string s15;
        private string s16;
        private string s17;

        private string s18;
        private string s19;
        private string s2;
        private string s20;
        private string s21;
        private string s22;
        private string s23;
        private string s24;
        private string s25;

        private string s26;
        private string s27;
        private string s28;
        private string s29;
        private string s3;
        private string s30;
        private string s31;
        private string s32;
        private string s33;

        private string s34;
        private string s35;
        private string s36;
        private string s4;
        private string s5;
        private string s6;
        private string s7;
        private string s8;
        private string s9;

        /// <summary>
        /// Read between s23 and s24, the first of three group names that code outside this class
        /// can use; it stays null if parsing fails before reaching it.
        /// </summary>
        public string CustomPropertyGroup1Name;

        public string CustomPropertyGroup2Name;

        public string CustomPropertyGroup3Name;

        public Jb5V8Footer(IColibriLoggerSingleton log) : base(log) { }

        /// <summary>
        /// Reads the footer starting at index, moving index forward through every read. Any
        /// exception is logged and swallowed, so after a failure the later fields keep their
        /// earlier values and index stays wherever the failing read left it.
        /// </summary>
        public void Initialize(byte[] data, ref int index)
        {
            try
            {
                intValue1 = ExtractInt16(data, ref index);
                // The order and counts of these reads must match the byte layout exactly; changing
                // one count shifts every later string read onto the wrong bytes.
                AddBytesTo(skippedValues0, 13, data, ref index);

                s1 = ParseString(data, ref index);
                AddBytesTo(skippedValues1, 5, data, ref index);

                s2 = ParseString(data, ref index);
                s3 = ParseString(data, ref index);

                AddBytesTo(skippedValues2, 44, data, ref index);

                s4 = ParseString(data, ref index);
                // Unlike the fixed-count skips, this one has no count here; its length is decided
                // by the data, stopping where the base class finds the next string.
                AddBytesUntilNextStringTo(skippedValues3, data, ref index);

                s5 = ParseString(data, ref index);
                s6 = ParseString(data, ref index);
                s7 = ParseString(data, ref index);
                s8 = ParseString(data, ref index);
                AddBytesTo(skippedValues4, 24, data, ref index);

                s9 = ParseString(data, ref index);
                AddBytesUntilNextStringTo(skippedValues5, data, ref index);

                s10 = ParseString(data, ref index);
                s11 = ParseString(data, ref index);
                AddBytesTo(skippedValues6, 92, data, ref index);

                s12 = ParseString(data, ref index);
                AddBytesUntilNextStringTo(skippedValues7, data, ref index);

                s13 = ParseString(data, ref index);
                AddBytesUntilNextStringTo(skippedValues8, data, ref index);

                s14 = ParseString(data, ref index);
                s15 = ParseString(data, ref index);
                s16 = ParseString(data, ref index);
                s17 = ParseString(data, ref index);
                AddBytesTo(skippedValues9, 24, data, ref index);

                s18 = ParseString(data, ref index);
                AddBytesTo(skippedValues10, 198, data, ref index);

                s19 = ParseString(data, ref index);
                s20 = ParseString(data, ref index);
                s21 = ParseString(data, ref index);
                s22 = ParseString(data, ref index);
                AddBytesTo(skippedValues11, 24, data, ref index);

                s23 = ParseString(data, ref index);
                AddBytesUntilNextStringTo(skippedValues12, data, ref index);

                // The three group names alternate with s24, s25 and s26; only the names are
                // public, while the strings between them are kept only for Serialize.
                CustomPropertyGroup1Name = ParseString(data, ref index);
                s24 = ParseString(data, ref index);

                CustomPropertyGroup2Name = ParseString(data, ref index);
                s25 = ParseString(data, ref index);

                CustomPropertyGroup3Name = ParseString(data, ref index);
                s26 = ParseString(data, ref index);

                // The skips from here on have fixed counts again until skippedValues18.
                s27 = ParseString(data, ref index);
                AddBytesTo(skippedValues13, 4, data, ref index);

                s28 = ParseString(data, ref index);
                AddBytesTo(skippedValues14, 4, data, ref index);

                s29 = ParseString(data, ref index);
                AddBytesTo(skippedValues15, 36, data, ref index);

                s30 = ParseString(data, ref index);
                s31 = ParseString(data, ref index);
                AddBytesTo(skippedValues16, 24, data, ref index);

                s32 = ParseString(data, ref index);
                AddBytesTo(skippedValues17, 12, data, ref index);

                s33 = ParseString(data, ref index);
                s34 = ParseString(data, ref index);

                // Second-to-last variable skip in this sequence, so the two strings after it are
                // located by the data rather than by a fixed offset.
                AddBytesUntilNextStringTo(skippedValues18, data, ref index);

                s35 = ParseString(data, ref index);
                s36 = ParseString(data, ref index);

                // Last read in the sequence; on success the caller's index ends after it.
                AddBytesTo(skippedValues19, 14, data, ref index);
            }
            catch (Exception e)
            {
                // Logs the array length and the index reached so a failed parse can be located;
                // the exception is not rethrown.
                Log.Error($"problem parsing footer dataLength{data.Length}, current index {index}", e);
            }
        }

        /// <summary>
        /// Writes each value under a field name in the order Initialize read them, with the skipped
        /// byte lists in their original positions so the output can be lined up against the raw
        /// bytes.
        /// </summary>
        public override void Serialize(TextWriter file)
        {
            Serialize(file, nameof(intValue1), intValue1);
            Serialize(file, skippedValues0);
            Serialize(file, nameof(s1), s1);
            Serialize(file, skippedValues1);
            Serialize(file, nameof(s2), s2);
            Serialize(file, nameof(s3), s3);
            Serialize(file, skippedValues2);
            Serialize(file, nameof(s4), s4);

            Serialize(file, skippedValues3);

            Serialize(file, nameof(s5), s5);
            Serialize(file, nameof(s6), s6);
            Serialize(file, nameof(s7), s7);
            Serialize(file, nameof(s8), s8);
            Serialize(file, skippedValues4);
            Serialize(file, nameof(s9), s9);
            Serialize(file, skippedValues5);
            Serialize(file, nameof(s10), s10);
            Serialize(file, nameof(s11), s11);
            Serialize(file, skippedValues6);
            Serialize(file, nameof(s12), s12);
            Serialize(file, skippedValues7);
            Serialize(file, nameof(s13), s13);
            Serialize(file, skippedValues8);

            Serialize(file, nameof(s14), s14);
            Serialize(file, nameof(s15), s15);
            Serialize(file, nameof(s16), s16);
            Serialize(file, nameof(s17), s17);
            Serialize(file, skippedValues9);
            Serialize(file, nameof(s18), s18);
            Serialize(file, skippedValues10);
            Serialize(file, nameof(s19), s19);
            Serialize(file, nameof(s20), s20);
            Serialize(file, nameof(s21), s21);
            Serialize(file, nameof(s22), s22);
            Serialize(file, skippedValues11);
            Serialize(file, nameof(s23), s23);
            Serialize(file, skippedValues12);
            // Literal lower-case labels are used here instead of nameof, matching the camel-case
            // style of the private field names around them.
            Serialize(file, "customPropertyGroup1Name", CustomPropertyGroup1Name);
            Serialize(file, nameof(s24), s24);
            Serialize(file, "customPropertyGroup2Name", CustomPropertyGroup2Name);
            Serialize(file, nameof(s25), s25);
            Serialize(file, "customPropertyGroup3Name", CustomPropertyGroup3Name);
            Serialize(file, nameof(s26), s26);
            Serialize(file, nameof(s27), s27);
            Serialize(file, skippedValues13);
            Serialize(file, nameof(s28), s28);
            Serialize(file, skippedValues14);
            Serialize(file, nameof(s29), s29);
            Serialize(file, skippedValues15);
            Serialize(file, nameof(s30), s30);
            Serialize(file, nameof(s31), s31);
            Serialize(file, skippedValues16);
            Serialize(file, nameof(s32), s32);
            Serialize(file, skippedValues17);
            Serialize(file, nameof(s33), s33);
            Serialize(file, nameof(s34), s34);
            Serialize(file, skippedValues18);
            Serialize(file, nameof(s35), s35);
            Serialize(file, nameof(s36), s36);
            Serialize(file, skippedValues19);
        }
    }
}
