using System;

namespace Selratia.Licensing
{
    /// <summary>
    /// The release stage of a program version, read from its prerelease label; licensing checks
    /// it against a licence's AlBeRe letters and uses it to pick the per-stage folders.
    /// </summary>
    internal sealed class VersionType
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

        private VersionType(VersionTypeEnum enumType)
        {
            Enum = enumType;
        }

        public VersionTypeEnum Enum { get; }

        /// <summary>
        /// An exact stage name (any case) wins; blank text is a release; otherwise "rc", "beta"
        /// and "alpha" are looked for in that order, and any other text is a bug-fix release.
        /// </summary>
        public static VersionType GetVersionTypeFromString(string versionTypeText)
        {
            if (System.Enum.TryParse(versionTypeText, true, out VersionTypeEnum enumValue))
            {
                return new VersionType(enumValue);
            }

            if (string.IsNullOrWhiteSpace(versionTypeText))
            {
                return new VersionType(VersionTypeEnum.Release);
            }

            if (versionTypeText.IndexOf("rc", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return new VersionType(VersionTypeEnum.ReleaseCandidate);
            }

            if (versionTypeText.IndexOf("beta", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return new VersionType(VersionTypeEnum.Beta);
            }

            if (versionTypeText.IndexOf("alpha", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return new VersionType(VersionTypeEnum.Alpha);
            }

            return new VersionType(VersionTypeEnum.BugFix);
        }
    }
}
