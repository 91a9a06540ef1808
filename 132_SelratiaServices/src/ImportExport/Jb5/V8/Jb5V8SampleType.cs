/*
 * Maps the 16-bit sample-type codes of a record to shared named instances with display names. Each
 * static instance registers itself in the lookup table from its private constructor.
 * FromEnumOrDefault resolves a code through that table and returns Unknown for codes with no
 * entry.
 */
using System.Collections.Generic;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8SampleType
    {
        public enum Jb5V8SampleTypeEnum : int
        {
            Unknown = -1,
            Standard = 0,
            Trial = 1,
            Substrate = 2,
            Primary = 3,
            Synth = 4,
            Correction = 5
        }

        /// <summary>
        /// Must stay above the instances: static fields initialize in textual order and each
        /// constructor adds to this table, so the table has to exist first.
        /// </summary>
        private static readonly Dictionary<Jb5V8SampleTypeEnum, Jb5V8SampleType> Dictionary = new Dictionary<Jb5V8SampleTypeEnum, Jb5V8SampleType>();

        public static readonly Jb5V8SampleType Unknown = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Unknown, "Unknown");
        public static readonly Jb5V8SampleType Standard = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Standard, "Standard");
        public static readonly Jb5V8SampleType Trial = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Trial, "Trial");
        public static readonly Jb5V8SampleType Substrate = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Substrate, "Substrate");
        public static readonly Jb5V8SampleType Primary = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Primary, "Primary");
        public static readonly Jb5V8SampleType Synthetic = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Synth, "Synthetic");
        public static readonly Jb5V8SampleType Correction = new Jb5V8SampleType(Jb5V8SampleTypeEnum.Correction, "Correction");

        public string DisplayName { get; }

        /// <summary>
        /// A second instance with an already registered code would make Dictionary.Add throw during
        /// type initialization.
        /// </summary>
        private Jb5V8SampleType(Jb5V8SampleTypeEnum sampleTypeEnum, string displayName)
        {
            DisplayName = displayName;
            Dictionary.Add(sampleTypeEnum, this);
        }


        private static Jb5V8SampleType Default => Unknown;

        /// <summary>
        /// Example: code 4 gives Synthetic, while 9 or any other unlisted value gives Unknown.
        /// </summary>
        public static Jb5V8SampleType FromEnumOrDefault(Jb5V8SampleTypeEnum sampleTypeEnum)
        {
            if (!Dictionary.TryGetValue(sampleTypeEnum, out var value))
            {
                return Default;
            }

            return value;
        }
    }
}
