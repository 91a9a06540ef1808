/*
 * Extension methods that turn a SemVersion into plain version strings and classify its prerelease
 * label. The Min methods keep major, minor and patch, with or without a trailing ".0" fourth part.
 * The Max methods keep only the major number and fill the remaining parts with fixed nines.
 * IsAlpha and IsBeta search the prerelease text without regard to case.
 */
using Semver;
using System;

namespace Selratia.Licensing.Extensions
{
    /// <summary>
    /// Semantic version extension utilities and helpers.
    /// </summary>
    public static class SemanticVersionExtensions
    {
        /// <summary>
        /// Transforms to valid .net version containing build version.
        /// </summary>
        /// <param name="semVersion">The semantic version.</param>
        /// <returns>a version string.</returns>
        public static string MinVersion(this SemVersion semVersion)
        {
            return $"{semVersion.Major}.{semVersion.Minor}.{semVersion.Patch}.0";
        }


        /// <summary>
        /// Transforms to valid .net version.
        /// </summary>
        /// <param name="semVersion">The semantic version.</param>
        /// <returns>a version string.</returns>
        public static string MinVersionWithoutPrereleaseOrMetadata(this SemVersion semVersion)
        {
            // Same as MinVersion without the fourth part, e.g. 3.5.1-beta becomes "3.5.1".
            return $"{semVersion.Major}.{semVersion.Minor}.{semVersion.Patch}";
        }


        /// <summary>
        /// Transforms to valid .net version containing build version.
        /// </summary>
        /// <param name="semVersion">The semantic version.</param>
        /// <returns>a version string.</returns>
        public static string MaxVersion(this SemVersion semVersion)
        {
            return $"{semVersion.Major}.9.99.999";
        }


        /// <summary>
        /// Transforms to valid .net version.
        /// </summary>
        /// <param name="semVersion">The semantic version.</param>
        /// <returns>a version string.</returns>
        public static string MaxVersionWithoutPrereleaseOrMetadata(this SemVersion semVersion)
        {
            // The three-part form of MaxVersion, e.g. 3.5.1 becomes "3.9.99".
            return $"{semVersion.Major}.9.99";
        }


        /// <summary>
        /// Determines whether the specified sem version is alpha.
        /// </summary>
        /// <param name="semVersion">The sem version.</param>
        /// <returns><c>true</c> if the specified sem version is alpha; otherwise, <c>false</c>.</returns>
        public static bool IsAlpha(this SemVersion semVersion)
        {
            // IsPrerelease rules out release versions first. The word may appear anywhere in the
            // label, so "alpha.2", "Alpha" and "prealpha" all count, and a label holding both
            // words makes IsAlpha and IsBeta both true.
            return semVersion.IsPrerelease && 
                semVersion.Prerelease.Contains("alpha",
                    StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Determines whether the specified sem version is beta.
        /// </summary>
        /// <param name="semVersion">The sem version.</param>
        /// <returns><c>true</c> if the specified sem version is beta; otherwise, <c>false</c>.</returns>
        public static bool IsBeta(this SemVersion semVersion)
        {
            // Same rule as IsAlpha with "beta", so "Beta.1" counts.
            return semVersion.IsPrerelease && 
                semVersion.Prerelease.Contains("beta",
                    StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
