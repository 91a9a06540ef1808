/*
 * Defines a closed set of version kinds, each pairing an enum value with a localized label and a
 * display color, and resolves free text to one of them. GetVersionTypeFromString first tries a
 * case-insensitive enum parse and otherwise falls back to keyword checks. The private
 * GetVersionTypeFromEnum maps a parsed value to its shared instance.
 */
using System;
using Selratia.Framework.StringUtils;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class VersionType
    {
         public enum VersionTypeEnum
        {
            Release,

            Alpha,

            Beta,

            Gamma,

            ReleaseCandidate,

            BugFix
        }

        /// <summary>
        /// Private, so the six static fields are the only instances. Nothing registers them in a
        /// dictionary; lookup goes through the switch below.
        /// </summary>
        private VersionType(VersionTypeEnum enumType, string versionTypeString, SelratiaColor versionTypeColor)
        {
            Enum              = enumType;
            VersionTypeString = versionTypeString;
            VersionTypeColor  = versionTypeColor;
        } 

        #region StaticMembers
        /// <summary>
        /// The label is read from LiteralsResx once, when the static fields initialize, and the
        /// field keeps that string afterwards.
        /// </summary>
        public static readonly VersionType Release = new VersionType(VersionTypeEnum.Release, LiteralsResx.VERSION_RELEASE, SelratiaColor.Black);

        public static readonly VersionType Alpha = new VersionType(VersionTypeEnum.Alpha, LiteralsResx.VERSION_ALPHA, SelratiaColor.Red);

        public static readonly VersionType Beta = new VersionType(VersionTypeEnum.Beta, LiteralsResx.VERSION_BETA, SelratiaColor.Orange);

        public static readonly VersionType Gamma = new VersionType(VersionTypeEnum.Gamma, LiteralsResx.VERSION_GAMMA, SelratiaColor.Green);

        public static readonly VersionType ReleaseCandidate = new VersionType(VersionTypeEnum.ReleaseCandidate, LiteralsResx.VERSION_RELEASE_CANDIDATE,
                                                                                  SelratiaColor.DarkGreen);

        /// <summary>
        /// Shares Black with Release; the two differ only in enum value and label.
        /// </summary>
        public static readonly VersionType BugFix = new VersionType(VersionTypeEnum.BugFix, LiteralsResx.VERSION_BUGFIX_RELEASE, SelratiaColor.Black);
        #endregion

        #region InstancePropertys

        public VersionTypeEnum Enum { get; }

        public string VersionTypeString { get; }

        public SelratiaColor VersionTypeColor { get; }

        #endregion
        /// <summary>
        /// Examples: "beta" or "BETA" parses directly to Beta. "9" parses as a number but names no
        /// member, so it falls through. Null, empty or whitespace gives Release, and text matched
        /// by no keyword gives BugFix.
        /// </summary>
        public static VersionType GetVersionTypeFromString(string versionTypeText)
        {
            // IsDefined is needed because TryParse also accepts numeric text and then returns
            // values outside the named members, which GetVersionTypeFromEnum would reject by
            // throwing.
            if (System.Enum.TryParse(versionTypeText, true, out VersionTypeEnum enumValue) &&
                System.Enum.IsDefined(typeof(VersionTypeEnum), enumValue))
            {
                return GetVersionTypeFromEnum(enumValue);
            }

            if (string.IsNullOrWhiteSpace(versionTypeText))
            {
                return Release;
            }

            // The keywords are checked in the order rc, beta, alpha, so text containing more than
            // one takes the first match. Gamma is reachable only through the enum parse above.
            if (StringExtensions.Contains(versionTypeText, "rc", StringComparison.InvariantCultureIgnoreCase))
            {
                return ReleaseCandidate;
            }

            if (StringExtensions.Contains(versionTypeText, "beta", StringComparison.InvariantCultureIgnoreCase))
            {
                return Beta;
            }

            if (StringExtensions.Contains(versionTypeText, "alpha", StringComparison.InvariantCultureIgnoreCase))
            {
                return Alpha;
            }

            return BugFix;
        }

        private static VersionType GetVersionTypeFromEnum(VersionTypeEnum versionTypeEnum)
        {
            switch (versionTypeEnum)
            {
                case VersionTypeEnum.Alpha:
                    return Alpha;
                case VersionTypeEnum.Beta:
                    return Beta;
                case VersionTypeEnum.Gamma:
                    return Gamma;
                case VersionTypeEnum.ReleaseCandidate:
                    return ReleaseCandidate;
                case VersionTypeEnum.Release:
                    return Release;
                case VersionTypeEnum.BugFix:
                    return BugFix;
                // Reached only for a value outside the named members.
                default:
                    throw new ArgumentOutOfRangeException(nameof(versionTypeEnum), versionTypeEnum, string.Empty);
            }
        }
    }
}
