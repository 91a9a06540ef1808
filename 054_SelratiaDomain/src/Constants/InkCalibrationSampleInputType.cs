/*
 * Maps each ink calibration sample input enum value to one shared instance that holds a display
 * name read on demand and a related INK_DISPLAY_TYPE. It also converts enum values or
 * InkDisplayTypeSafe instances back to those instances. The private constructor registers every
 * instance, Undefined included, in a static dictionary. That dictionary is declared above the
 * instances so it exists when their initializers run. Enum lookups fall back to Undefined, while
 * the conversion from an ink display type throws for values it does not handle.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Type safe wrapper for <see cref="InkCalibrationSampleInputTypeEnum"/> enumeration.
    /// </summary>
    public class InkCalibrationSampleInputType
    {
        private static readonly Dictionary<InkCalibrationSampleInputTypeEnum, InkCalibrationSampleInputType> Dictionary = new();

        private InkCalibrationSampleInputType(InkCalibrationSampleInputTypeEnum typeEnum, Func<string> displayNameDelegate, INK_DISPLAY_TYPE relatedInkDisplayType)
        {
            TypeEnum = typeEnum;
            DisplayNameDelegate = displayNameDelegate;
            RelatedInkDisplayType = relatedInkDisplayType;

            // Unlike the industry types, no key is skipped here: every instance is registered, and
            // a repeated enum value would make Add throw during type initialization.
            Dictionary.Add(TypeEnum, this);
        }

        public InkCalibrationSampleInputTypeEnum TypeEnum { get; }
        public INK_DISPLAY_TYPE RelatedInkDisplayType { get; }

        private Func<string> DisplayNameDelegate { get; }
        public string DisplayName => DisplayNameDelegate();

        public override string ToString()
        {
            return DisplayName;
        }

        public static InkCalibrationSampleInputType Default()
        {
            return Undefined;
        }

        public static InkCalibrationSampleInputType FromEnumOrDefault(InkCalibrationSampleInputTypeEnum typeEnum)
        {
            return Dictionary.TryGetValue(typeEnum, out var safeType) ? safeType : Default();
        }


        /// <summary>
        /// Example: PasteInk maps to BasicInks, whose RelatedInkDisplayType is HeavyInk, so
        /// converting a display type here and reading RelatedInkDisplayType back does not return
        /// the original value.
        /// </summary>
        public static InkCalibrationSampleInputType FromInkDisplayTypeOrDefault(InkDisplayTypeSafe inkDisplayType)
        {
            Check.ArgumentNullCheck(inkDisplayType, nameof(inkDisplayType), nameof(FromInkDisplayTypeOrDefault));

            // Only HeavyInk, PasteInk and PrintReadyInk are handled. Any other value, such as one
            // cast from an unmapped integer, throws ArgumentOutOfRangeException instead of
            // returning Default.
            return inkDisplayType.EnumType switch
            {
                INK_DISPLAY_TYPE.HeavyInk or INK_DISPLAY_TYPE.PasteInk => BasicInks,
                INK_DISPLAY_TYPE.PrintReadyInk => PrintReadyInk,
                _ => throw new ArgumentOutOfRangeException(nameof(inkDisplayType.EnumType), inkDisplayType.EnumType, "Unknown ink display type.")
            };
        }

        public static IReadOnlyCollection<InkCalibrationSampleInputType> GetAll()
        {
            // A live view of the registry, so it holds three entries, Undefined among them.
            return Dictionary.Values;
        }


        public static readonly InkCalibrationSampleInputType                                 Undefined              = new(InkCalibrationSampleInputTypeEnum.Undefined, ()                       => Selratia.Localization.Abstractions.LiteralsResx.UNDEFINED,                       INK_DISPLAY_TYPE.PrintReadyInk);
        public static readonly InkCalibrationSampleInputType                                 PrintReadyInk          = new(InkCalibrationSampleInputTypeEnum.PrintReadyInks, ()                  => Selratia.Localization.Abstractions.LiteralsResx.PrintReadyInks,                  INK_DISPLAY_TYPE.PrintReadyInk);
        public static readonly InkCalibrationSampleInputType                                 BasicInks              = new(InkCalibrationSampleInputTypeEnum.BasicInksWithSolventOnTop, ()       => Selratia.Localization.Abstractions.LiteralsResx.BasicInks,                       INK_DISPLAY_TYPE.HeavyInk);
    }
}
