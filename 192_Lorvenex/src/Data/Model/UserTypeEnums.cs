/*
 * Builds named value sets over UserType, with one static class per setting. IllObsEnum adds each
 * illuminant/observer value to its UserType's Values list as its static fields initialise, so that
 * list follows declaration order. SolidColorValues then filters that list, and GetIlluminantNumber
 * maps the illuminant part of a value's name onto the device's numbering. The other classes create
 * their values against a UserType of their own and expose them as fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Data.Model
{
    /// <summary>
    /// The illuminant/observer combinations of a solid colour setting.
    /// </summary>
    public class IllObsEnum
    {
        /// <summary>
        /// Must stay declared before the value fields. Static initialisers run in textual order and
        /// New reads Type, so moving this below them would leave Type null when the first New runs
        /// and make the type's initialisation fail.
        /// </summary>
        private static readonly UserType Type = new UserType("IllObsEnum");

        // The device's illuminants in the order of its illuminant numbers (TSpectroGuideIllumination).
        private static readonly string[] Illuminants =
        {
            "A", "C", "D50", "D55", "D65", "D75", "F2", "F6", "F7", "F8", "F10", "F11", "U30",
            "Lorvenex1", "Lorvenex2", "Lorvenex3", "UserDefined1", "UserDefined2", "UserDefined3",
        };

        /// <summary>
        /// Creates a value and appends it to Type.Values in one step. Every public field below goes
        /// through here, so field order is the order in which enumerating Type.Values returns the
        /// values.
        /// </summary>
        private static UserTypeValue New(string name)
        {
            var value = new UserTypeValue(Type, name);
            Type.Values.Add(value);
            return value;
        }

        /// <summary>
        /// Off comes first in Values and has no illuminant part: its name splits to "Off", which is
        /// not in Illuminants, so GetIlluminantNumber gives -1 for it.
        /// </summary>
        public static readonly UserTypeValue Off = New("Off");
        public static readonly UserTypeValue A_2 = New("A_2");
        public static readonly UserTypeValue A_10 = New("A_10");
        public static readonly UserTypeValue C_2 = New("C_2");
        public static readonly UserTypeValue C_10 = New("C_10");
        public static readonly UserTypeValue D50_2 = New("D50_2");
        public static readonly UserTypeValue D50_10 = New("D50_10");
        public static readonly UserTypeValue D55_2 = New("D55_2");
        public static readonly UserTypeValue D55_10 = New("D55_10");
        public static readonly UserTypeValue D65_2 = New("D65_2");
        public static readonly UserTypeValue D65_10 = New("D65_10");
        public static readonly UserTypeValue D75_2 = New("D75_2");
        public static readonly UserTypeValue D75_10 = New("D75_10");
        public static readonly UserTypeValue F2_2 = New("F2_2");
        public static readonly UserTypeValue F2_10 = New("F2_10");
        public static readonly UserTypeValue F6_2 = New("F6_2");
        public static readonly UserTypeValue F6_10 = New("F6_10");
        public static readonly UserTypeValue F7_2 = New("F7_2");
        public static readonly UserTypeValue F7_10 = New("F7_10");
        public static readonly UserTypeValue F8_2 = New("F8_2");
        public static readonly UserTypeValue F8_10 = New("F8_10");
        public static readonly UserTypeValue F10_2 = New("F10_2");
        public static readonly UserTypeValue F10_10 = New("F10_10");
        public static readonly UserTypeValue F11_2 = New("F11_2");
        public static readonly UserTypeValue F11_10 = New("F11_10");
        public static readonly UserTypeValue F12_2 = New("F12_2");
        public static readonly UserTypeValue F12_10 = New("F12_10");
        public static readonly UserTypeValue U30_2 = New("U30_2");
        public static readonly UserTypeValue U30_10 = New("U30_10");
        public static readonly UserTypeValue Lorvenex1_2 = New("Lorvenex1_2");
        public static readonly UserTypeValue Lorvenex1_10 = New("Lorvenex1_10");
        public static readonly UserTypeValue Lorvenex2_2 = New("Lorvenex2_2");
        public static readonly UserTypeValue Lorvenex2_10 = New("Lorvenex2_10");
        public static readonly UserTypeValue Lorvenex3_2 = New("Lorvenex3_2");
        public static readonly UserTypeValue Lorvenex3_10 = New("Lorvenex3_10");
        public static readonly UserTypeValue UserDefined1_2 = New("UserDefined1_2");
        public static readonly UserTypeValue UserDefined1_10 = New("UserDefined1_10");
        public static readonly UserTypeValue UserDefined2_2 = New("UserDefined2_2");
        public static readonly UserTypeValue UserDefined2_10 = New("UserDefined2_10");
        public static readonly UserTypeValue UserDefined3_2 = New("UserDefined3_2");
        public static readonly UserTypeValue UserDefined3_10 = New("UserDefined3_10");

        /// <summary>
        /// Shared instance through which callers reach SolidColorValues, the class's only instance
        /// member.
        /// </summary>
        public static IllObsEnum Instance { get; } = new IllObsEnum();

        /// <summary>
        /// The values a SpectroGuide solid colour setting offers: Off and the illuminants it
        /// measures and sends (F12 and the Lorvenex illuminants are not among them), each with
        /// both observers.
        /// </summary>
        public IEnumerable<UserTypeValue> SolidColorValues => Type.Values.Where(v =>
            v != F12_2 && v != F12_10 && !v.Name.StartsWith("Lorvenex", StringComparison.Ordinal));

        /// <summary>
        /// The device's number of the value's illuminant (A = 0, C = 1, D50 = 2, ...).
        /// </summary>
        internal static int GetIlluminantNumber(UserTypeValue illObs)
        {
            // Only the text before the first underscore is kept: "D65_10" gives "D65" and
            // "UserDefined2_2" gives "UserDefined2".
            var illuminant = illObs.Name.Split('_')[0];
            // Array.IndexOf returns -1 when the prefix is not in the table, as for Off. Otherwise
            // it returns the index, so "D65" gives 4 and "UserDefined2" gives 17.
            return Array.IndexOf(Illuminants, illuminant);
        }
    }

    /// <summary>
    /// These three values share one private UserType, separate from the UserType of every other
    /// class here.
    /// </summary>
    public static class SpinSpexEnum
    {
        private static readonly UserType Type = new UserType("SpinSpexEnum");

        public static readonly UserTypeValue Spin = new UserTypeValue(Type, "Spin");
        public static readonly UserTypeValue Spex = new UserTypeValue(Type, "Spex");
        public static readonly UserTypeValue SpinSpex = new UserTypeValue(Type, "SpinSpex");
    }

    public static class SpectroGuideToleranceMethodeEnum
    {
        private static readonly UserType Type = new UserType("SpectroGuideToleranceMethodeEnum");

        public static readonly UserTypeValue dEStar = new UserTypeValue(Type, "dEStar");
        public static readonly UserTypeValue dEStar94 = new UserTypeValue(Type, "dEStar94");
        public static readonly UserTypeValue dE99 = new UserTypeValue(Type, "dE99");
        public static readonly UserTypeValue dE99o = new UserTypeValue(Type, "dE99o");
        public static readonly UserTypeValue dE2000 = new UserTypeValue(Type, "dE2000");
        public static readonly UserTypeValue dEcmc = new UserTypeValue(Type, "dEcmc");
        public static readonly UserTypeValue dEh = new UserTypeValue(Type, "dEh");
        public static readonly UserTypeValue Xyz = new UserTypeValue(Type, "Xyz");
    }

    /// <summary>
    /// Off here belongs to a different UserType object than IllObsEnum.Off, even though both are
    /// named Off.
    /// </summary>
    public static class StatisticEnum
    {
        private static readonly UserType Type = new UserType("StatisticEnum");

        public static readonly UserTypeValue Off = new UserTypeValue(Type, "Off");
        public static readonly UserTypeValue Min = new UserTypeValue(Type, "Min");
        public static readonly UserTypeValue Max = new UserTypeValue(Type, "Max");
        public static readonly UserTypeValue StdDev = new UserTypeValue(Type, "StdDev");
        public static readonly UserTypeValue Range = new UserTypeValue(Type, "Range");
        public static readonly UserTypeValue Value = new UserTypeValue(Type, "Value");
        public static readonly UserTypeValue Average = new UserTypeValue(Type, "Average");
    }

    public static class DeviceStatisticDisplayEnum
    {
        private static readonly UserType Type = new UserType("DeviceStatisticDisplayEnum");

        public static readonly UserTypeValue Delta = new UserTypeValue(Type, "Delta");
        public static readonly UserTypeValue SampleAbsoluteAndDelta = new UserTypeValue(Type, "SampleAbsoluteAndDelta");
        public static readonly UserTypeValue StandardAndDelta = new UserTypeValue(Type, "StandardAndDelta");
        public static readonly UserTypeValue StandardAndSampleAbsolute = new UserTypeValue(Type, "StandardAndSampleAbsolute");
        public static readonly UserTypeValue StandardAndSampleAbsoluteAndDelta = new UserTypeValue(Type, "StandardAndSampleAbsoluteAndDelta");
    }
}
