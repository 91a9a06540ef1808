/*
 * Represents two weighing modes, gravimetric only or gravimetric plus volumetric, and converts
 * enum values and nullable flags into them. Whenever the input is missing or unknown, it falls
 * back to gravimetric only.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class OptDatGraVolMode
    {
        private OptDatGraVolMode(OptDatGraVolModeEnum modeEnum, Func<string> displayNameDelegate, bool volumetricEnabled)
        {
            ModeEnum = modeEnum;
            DisplayNameDelegate = displayNameDelegate;
            VolumetricEnabled = volumetricEnabled;
            Dictionary.Add(ModeEnum, this);
        }

        public OptDatGraVolModeEnum ModeEnum { get; }
        public bool VolumetricEnabled { get; }
        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName => DisplayNameDelegate.Invoke();

        /// <summary>
        /// Has to precede the two instance fields, which add themselves to it from the constructor.
        /// </summary>
        private static readonly Dictionary<OptDatGraVolModeEnum, OptDatGraVolMode> Dictionary = new();

        public static readonly OptDatGraVolMode GravimetricOnly = new OptDatGraVolMode(
            OptDatGraVolModeEnum.GravimetricOnly, () =>
                LiteralsResx.Gravimetric, false);

        /// <summary>
        /// Its display name joins two resource strings with a slash each time it is read.
        /// </summary>
        public static readonly OptDatGraVolMode GravimetricAndVolumetric = new OptDatGraVolMode(
            OptDatGraVolModeEnum.GravimetricAndVolumetric, () =>
                LiteralsResx.Gravimetric + "/" + LiteralsResx.Volumetric, true);

        public override string ToString()
        {
            return DisplayName;
        }

        public static OptDatGraVolMode Default()
        {
            return GravimetricOnly;
        }

        public static OptDatGraVolMode FromEnumOrDefault(OptDatGraVolModeEnum? modeEnum)
        {
            return modeEnum.HasValue ? FromEnumOrDefault(modeEnum.Value) : Default();
        }

        public static OptDatGraVolMode FromEnumOrDefault(OptDatGraVolModeEnum modeEnum)
        {
            // Undefined (0) has no instance, so it, like any other unregistered value, returns
            // GravimetricOnly.
            return Dictionary.TryGetValue(modeEnum, out var mode) ? mode : Default();
        }

        public static OptDatGraVolMode FromBoolOrDefault(bool? volumetric)
        {
            // Null and false both give GravimetricOnly, and true gives GravimetricAndVolumetric,
            // so for a non-null input the result's VolumetricEnabled equals the input.
            return volumetric == null ? Default() : (
                !volumetric.Value ? GravimetricOnly : GravimetricAndVolumetric);
        }

        /// <summary>
        /// Builds a new array on each call, with the combined mode listed first.
        /// </summary>
        public static OptDatGraVolMode[] GetModesForSelection() => new[]
        {
            GravimetricAndVolumetric,
            GravimetricOnly
        };

        public enum OptDatGraVolModeEnum
        {
            Undefined = 0,
            GravimetricOnly = 1,
            GravimetricAndVolumetric = 2
        }
    }
}
