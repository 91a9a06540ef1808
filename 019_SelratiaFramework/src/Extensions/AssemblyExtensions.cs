/*
 * Reads version data from an assembly: the numeric version from its name and the informational
 * version string from its attribute. That string is parsed strictly into a SemVersion, or split by
 * hand to get the prerelease label, which is then added to the numeric version.
 * SemVersionExtensions turns a SemVersion into a major.minor.patch caption, with an optional
 * prerelease suffix.
 */
using System;
using Semver;
using System.Reflection;

namespace Selratia.Framework.Extensions
{
    public static class AssemblyExtensions
    {
        public static Version GetVersion(this Assembly assembly)
        {
            return assembly.GetName().Version;
        }

        public static SemVersion GetSemanticVersion(this Assembly assembly)
        {
            var informationalVersion = GetInformationalVersion(assembly);

            if (informationalVersion != null)
            {
                // Strict parsing throws on text that is not a full semantic version. Null comes
                // back only when the attribute is missing.
                return SemVersion.Parse(informationalVersion, SemVersionStyles.Strict);
            }

            return null;
        }

        public static string GetInformationalVersion(this Assembly assembly)
        {
            var informationalVersionAttribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            return informationalVersionAttribute?.InformationalVersion;
        }

        public static string GetPrereleaseLabel(this Assembly assembly)
        {
            var informationalVersion = GetInformationalVersion(assembly);

            if (string.IsNullOrEmpty(informationalVersion))
            {
                return null;
            }

            // Build metadata after the first '+' is dropped before looking for the dash. For
            // example, "1.2.0-beta.1+abc" becomes "1.2.0-beta.1", the dash is at 5, and the label
            // is "beta.1". The test pos > 0 rejects a leading dash.
            var versionAndLabel = informationalVersion.Split('+')[0];
            var pos = versionAndLabel.IndexOf('-');
            if (pos > 0)
            {
                return versionAndLabel.Substring(pos + 1);
            }

            return null;
        }

        public static string GetVersionWithPreleaseLabel(this Assembly assembly)
        {
            var version = GetVersion(assembly)?.ToString();
            var preleaseLabel = GetPrereleaseLabel(assembly);
            return preleaseLabel != null ? version + "-" + preleaseLabel : version;
        }
    }

    public static class SemVersionExtensions
    {
        public static string VersionCaption(this SemVersion semanticVersion)
        {
            return $"{semanticVersion.Major}.{semanticVersion.Minor}.{semanticVersion.Patch}";
        }

        public static string ExtendedVersionCaption(this SemVersion semanticVersion)
        {
            if(!string.IsNullOrWhiteSpace(semanticVersion.Prerelease))
            {
                return VersionCaption(semanticVersion) + "-" + semanticVersion.Prerelease;
            }

            return VersionCaption(semanticVersion);
        }
    }
}
