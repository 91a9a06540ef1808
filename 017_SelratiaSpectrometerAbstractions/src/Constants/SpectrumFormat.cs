/*
 * Describes the sampling grids a spectrum can use, each defined by a start wavelength, a step and
 * a number of values, as a closed set of SpectrumFormat instances tied to SpectrumFormatEnum
 * members. Every instance registers itself in a full list, and also in a second list when marked
 * Colibri-supported. The lookup methods search these lists in registration order by enum, by value
 * count or by the full triple. The formatting helpers build range text from FirstValue, Step and
 * LastValue, and show Wildcard as SpectroLiteralsResx.Wildcard.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework;
using Selratia.Spectrometer.Abstractions.Exceptions;
using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Constants
{
    public class SpectrumFormat
    {
        public enum SpectrumFormatEnum {
            R4002016 = 1,
            R4001031 = 2,
            R3801036 = 3,
            R3602020 = 4,

            R3601035 = 8,
            R3601039 = 12,
            /// <summary>
            /// Explicitly 0, so GetSpectrumFormatByEnumOrDefault(0, x) returns R3601040.
            /// </summary>
            R3601040 = 00,
            R4000561 = 20,
            R3600569 = 21,
            R3700583 = 22,

            Wildcard = 23,
            R3601043=1001,
            R3602018 = 1002,
            R3800571 = 1003,
            /// <summary>
            /// Has no initializer, so it takes the next value, 1004. No SpectrumFormat is built
            /// with it, so lookups by this member return null or the given default.
            /// </summary>
            RM41491,

        }

        /// <summary>
        /// The constructor is private, so the static fields are the only instances. Each one is
        /// registered in AllSpectrumFormats, and in ColibriSpectrumFormats when isColibriSupported
        /// is true.
        /// </summary>
        private SpectrumFormat(SpectrumFormatEnum format, int firstValue, int step, int valuesCount, string xUnit, bool isColibriSupported) {
            Enum = format;
            FirstValue = firstValue;
            Step = step;
            ValuesCount = valuesCount;
            XUnit = xUnit;
            IsColibriSupported = isColibriSupported;
            if (isColibriSupported) {
                ColibriSpectrumFormats.Add(this);
            }
            AllSpectrumFormats.Add(this);
        }

        public int FirstValue { get; }

        public int Step { get; }

        public int ValuesCount { get; }

        /// <summary>
        /// Gives the wavelength of the last sample: R3801036 gives 380 + 10 * 35 = 730, and
        /// R4002016 gives 400 + 20 * 15 = 700.
        /// </summary>
        public int LastValue => FirstValue + Step * (ValuesCount - 1);

        public string XUnit { get; }

        public bool IsColibriSupported { get; }


        /// <summary>
        /// Both lists must be declared above the format fields, because static initializers run in
        /// text order and the constructor adds to these lists. The Colibri list ends up holding
        /// R4002016, R4001031 and R3801036, in that order.
        /// </summary>
        private static readonly List<SpectrumFormat> ColibriSpectrumFormats = new List<SpectrumFormat>();
        private static readonly List<SpectrumFormat> AllSpectrumFormats = new List<SpectrumFormat>();

        /// <summary>
        /// Returns a read-only copy, so callers cannot change the registry list through it.
        /// </summary>
        public static IReadOnlyList<SpectrumFormat> GetColibriSpectrumFormats() => ColibriSpectrumFormats.ToList().AsReadOnly();

        public static readonly SpectrumFormat R4002016 = new SpectrumFormat(SpectrumFormatEnum.R4002016, 400, 20, 16, "nm", true);
        public static readonly SpectrumFormat R4001031 = new SpectrumFormat(SpectrumFormatEnum.R4001031, 400, 10, 31, "nm", true);
        public static readonly SpectrumFormat R3801036 = new SpectrumFormat(SpectrumFormatEnum.R3801036, 380, 10, 36, "nm", true);
        public static readonly SpectrumFormat R3602020 = new SpectrumFormat(SpectrumFormatEnum.R3602020, 360, 20, 20, "nm", false);

        public static readonly SpectrumFormat R3601035 = new SpectrumFormat(SpectrumFormatEnum.R3601035, 360, 10, 35, "nm", false);
        public static readonly SpectrumFormat R3601039 = new SpectrumFormat(SpectrumFormatEnum.R3601039, 360, 10, 39, "nm", false);
        public static readonly SpectrumFormat R3601040 = new SpectrumFormat(SpectrumFormatEnum.R3601040, 360, 10, 40, "nm", false);
        public static readonly SpectrumFormat R4000561 = new SpectrumFormat(SpectrumFormatEnum.R4000561, 400, 5, 61, "nm", false);
        public static readonly SpectrumFormat R3600569 = new SpectrumFormat(SpectrumFormatEnum.R3600569, 360, 5, 69, "nm", false);
        public static readonly SpectrumFormat R3800571 = new SpectrumFormat(SpectrumFormatEnum.R3800571, 380, 5, 71, "nm", false);
        public static readonly SpectrumFormat R3700583 = new SpectrumFormat(SpectrumFormatEnum.R3700583, 370, 5, 83, "nm", false);

        public static readonly SpectrumFormat R3601043=new SpectrumFormat(SpectrumFormatEnum.R3601043, 360, 10, 43,"nm",false);
        public static readonly SpectrumFormat R3602018 = new SpectrumFormat(SpectrumFormatEnum.R3602018, 360, 20, 18, "nm", false);
        public static readonly SpectrumFormat Wildcard = new SpectrumFormat(SpectrumFormatEnum.Wildcard, 0, 0, 0, null, false);


        public string SpectralRangeString {
            get {
                if (this == Wildcard) {
                    return SpectroLiteralsResx.Wildcard;
                }
                // For example, "[380..730]" for R3801036.
                return $"[{FirstValue}..{LastValue}]";
            }
        }

        public string ResolutionString {
            get {
                if (this == Wildcard) {
                    return SpectroLiteralsResx.Wildcard;
                }
                // For example, "10nm [380..730]" for R3801036. ToString returns this same text.
                return $"{Step}{XUnit} [{FirstValue}..{LastValue}]";
            }
        }

        public override string ToString() {
            return ResolutionString;
        }

        public string ShortResolutionString() {
            if (this == Wildcard) {
                return SpectroLiteralsResx.Wildcard;
            }
            return $"{Step}{XUnit}";
        }

        /// <summary>
        /// With no overloaded ==, this matches by reference: it returns the argument when that is a
        /// registered instance, and null for null.
        /// </summary>
        public static SpectrumFormat GetSpectrumFormat(SpectrumFormat spectrumFormat)
            => AllSpectrumFormats.FirstOrDefault(f => f == spectrumFormat);

        public static SpectrumFormat GetSpectrumFormatByEnumOrDefault(int enumVal, SpectrumFormat defaultFormat)
            => AllSpectrumFormats.FirstOrDefault(f => (int)f.Enum==enumVal) ?? defaultFormat;


        /// <summary>
        /// No two formats share a value count, so the first match is the only one. A count of 31
        /// gives R4001031, and an unlisted count gives null.
        /// </summary>
        public static SpectrumFormat GetSpectrumFormatByValuesCount(int valuesCount) 
            => AllSpectrumFormats.FirstOrDefault(f => f.ValuesCount == valuesCount);

        /// <summary>
        /// All three values must match exactly. (380, 10, 36) gives R3801036, while (380, 10, 31)
        /// throws SpectrumFormatException carrying the inputs.
        /// </summary>
        public static SpectrumFormat GetSpectrumFormat(int firstValue, int step, int valuesCount) {
            var result =
                AllSpectrumFormats.FirstOrDefault(f => (f.FirstValue == firstValue) && (f.Step == step) && (f.ValuesCount == valuesCount));
            if (result == null) {
                throw new SpectrumFormatException(firstValue, step, valuesCount);

            }

            return result;
        }

        /// <summary>
        /// When any part is missing, shortcuts apply in this order: start 380 gives R3801036
        /// whatever else is set, step 20 gives R4002016, and a present count is looked up alone and
        /// may return null. Otherwise missing parts default to 400, 10 and 31 for the exact lookup.
        /// (null, null, null) gives R4001031, and (null, 5, null) tries (400, 5, 31) and throws.
        /// </summary>
        public static SpectrumFormat GetSpectrumFormat(int? firstValue, int? step, int? valuesCount) {
            if(!firstValue.HasValue || !step.HasValue || !valuesCount.HasValue) {
                if(firstValue == R3801036.FirstValue) return R3801036;
                if(step == R4002016.Step) return R4002016;
                if(valuesCount.HasValue) return GetSpectrumFormatByValuesCount(valuesCount.Value);
            }
            return GetSpectrumFormat(firstValue ?? 400, step ?? 10, valuesCount ?? 31);
        }

        /// <summary>
        /// A null argument returns null, and so does a member that has no instance, such as
        /// RM41491.
        /// </summary>
        public static SpectrumFormat GetSpectrumFormatByEnum(SpectrumFormatEnum? spectrumFormatEnum) {
            return spectrumFormatEnum.HasValue
                ? AllSpectrumFormats.FirstOrDefault(f => f.Enum == spectrumFormatEnum.Value)
                : null;
        }

        /// <summary>
        /// Only counts 16, 31 and 36 succeed. Any other count throws, with -1 in place of the
        /// unknown start and step.
        /// </summary>
        public static SpectrumFormat GetColibriSpectrumFormat(int valuesCount) {
            var result = ColibriSpectrumFormats.FirstOrDefault(f => f.ValuesCount == valuesCount);
            if (result == null) {
                throw new SpectrumFormatException(-1, -1, valuesCount);
            }
            return result;
        }

        /// <summary>
        /// Returns -1 outside [FirstValue, LastValue]. Wavelengths between grid points truncate
        /// downward: 555 in R3801036 gives (555 - 380) / 10 = 17, the 550 nm slot.
        /// </summary>
        public int GetArrayIndex(int wavelength) {
            if (wavelength < FirstValue) return -1;
            if (wavelength > LastValue) return -1;
            return (wavelength - FirstValue) / Step;
        }

        public SpectrumFormatEnum Enum { get; }

        /// <summary>
        /// Builds a new array on every access, holding Wildcard, R3801036 and R4001031.
        /// </summary>
        public static SpectrumFormat[] ForUserSelection => new[] { Wildcard, R3801036, R4001031 };

        public static SpectrumFormat NewDefaultMaxRange => R3801036;
    }
}
