/*
 * Maps each ink display type to a shared instance with a display name read on demand and flags for
 * viscosity and technical binder. It converts integers or enum values, nullable or not, back to
 * those instances. Every conversion ends in the dictionary lookup, which falls back to
 * PrintReadyInk, the same instance Default returns.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Type safe wrapper for <see cref="INK_DISPLAY_TYPE"/> enumeration.
    /// </summary>
    public class InkDisplayTypeSafe
    {
        /// <summary>
        /// This must stay declared above the three static instances below, whose constructors add
        /// to it.
        /// </summary>
        private static readonly Dictionary<INK_DISPLAY_TYPE, InkDisplayTypeSafe> Dictionary = new();

        private InkDisplayTypeSafe(INK_DISPLAY_TYPE enumType, Func<string> displayNameDelegate, bool hasViscosity, bool hasTechnicalBinder)
        {
            EnumType = enumType;
            DisplayNameDelegate = displayNameDelegate;
            HasViscosity = hasViscosity;
            HasTechnicalBinder = hasTechnicalBinder;

            Dictionary.Add(EnumType, this);
        }

        public INK_DISPLAY_TYPE EnumType { get; }

        private Func<string> DisplayNameDelegate { get; }
        public string DisplayName => DisplayNameDelegate();

        public bool HasViscosity { get; }
        public bool HasTechnicalBinder { get; }

        public override string ToString()
        {
            return DisplayName;
        }

        public static InkDisplayTypeSafe Default()
        {
            return PrintReadyInk;
        }

        public static InkDisplayTypeSafe FromIntOrDefault(int? inkDisplayType)
        {
            // The integer is cast without a range check. A value with no registered instance, for
            // example 99, passes through the cast and ends as PrintReadyInk.
            return FromEnumOrDefault(inkDisplayType == null ? null : (INK_DISPLAY_TYPE)inkDisplayType);
        }

        public static InkDisplayTypeSafe FromEnumOrDefault(INK_DISPLAY_TYPE? inkDisplayType)
        {
            return inkDisplayType == null ? Default() : FromEnumOrDefault(inkDisplayType.Value);
        }

        public static InkDisplayTypeSafe FromEnumOrDefault(INK_DISPLAY_TYPE inkDisplayType)
        {
            return Dictionary.TryGetValue(inkDisplayType, out var safeType) ? safeType : PrintReadyInk;
        }

        public static IReadOnlyCollection<InkDisplayTypeSafe> AllInkDisplayTypes()
        {
            return Dictionary.Values;
        }

        /// <summary>
        /// Returns the two types whose HasViscosity is true, in a new array on each call.
        /// </summary>
        public static InkDisplayTypeSafe[] InkDisplayTypesWhenNotViscosityCase()
        {
            return [HeavyInk, PasteInk];
        }

        /// <summary>
        /// HeavyInk and PasteInk are the only types with viscosity, and PasteInk is the only one
        /// with a technical binder.
        /// </summary>
        public static readonly InkDisplayTypeSafe PrintReadyInk = new(INK_DISPLAY_TYPE.PrintReadyInk, () => Selratia.Localization.Abstractions.LiteralsResx.PrintReadyInkDisplayName, false, false);
        public static readonly InkDisplayTypeSafe HeavyInk = new(INK_DISPLAY_TYPE.HeavyInk, () => Selratia.Localization.Abstractions.LiteralsResx.HeavyInkDisplayName, true, false);
        public static readonly InkDisplayTypeSafe PasteInk = new(INK_DISPLAY_TYPE.PasteInk, () => Selratia.Localization.Abstractions.LiteralsResx.PasteInkDisplayName, true, true);
    }
}
