/*
 * Reads this assembly's version details at construction: the plain version, the semantic version,
 * the version type taken from its prerelease label, and the release time from
 * ReleaseDateTimeUtcAttribute. The caption methods only format these stored values. Init is public
 * and overwrites all four properties when called again with another assembly.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Extensions;
using Selratia.Licensing.Abstractions;

using Semver;

namespace Selratia.Services.ApplicationUtils
{
    public class VersionHelper : IVersionHelper, IColibriVersionProvider
    {
        public VersionHelper()
        {
            try
            {
                // If reading the executing assembly throws, Init is retried with the assembly that
                // defines VersionHelper; a second failure escapes the constructor.
                this.Init(Assembly.GetExecutingAssembly());
            }
            catch 
            {
                this.Init(Assembly.GetAssembly(typeof(VersionHelper)));
            }
        }

        /// <summary>
        ///     SemVersion, major.minor.revision.commit(hashcode)[postfix]
        /// </summary>
        public SemVersion SemVer { get; private set; }

        public Version Version { get; private set; }

        public VersionType VersionType { get; private set; }

        /// <summary>
        ///     Release DateTime UTC
        /// </summary>
        public DateTime ReleaseDateTimeUtc { get; private set; }

        public string VersionCaption()
        {
            return this.SemVer.VersionCaption();
        }

        /// <summary>
        ///     Extended Version Caption
        /// </summary>
        public string ExtendedVersionCaption()
        {
            return this.SemVer.ExtendedVersionCaption();
        }

        /// <summary>
        ///     Extended Version Caption with release date
        /// </summary>
        public string VersionAndReleaseTimeUtcCaption()
        {
            // The date part uses the current culture's short date format. It shows
            // DateTime.MinValue's date when the assembly has no release attribute.
            return this.ExtendedVersionCaption() + " / " + this.ReleaseDateTimeUtc.ToShortDateString();
        }


        public void Init(Assembly assembly)
        {
            var utcTime = GetReleaseTimeUtcFromAssembly(assembly);
            this.ReleaseDateTimeUtc = utcTime ?? DateTime.MinValue;
            this.Version = assembly.GetVersion();
            // A missing semantic version is fatal: Init throws before VersionType is set, leaving
            // the earlier properties already assigned.
            this.SemVer = assembly.GetSemanticVersion() ?? throw new NullReferenceException("AssemblyInformationalVersionAttribute is null");
            this.VersionType = VersionType.GetVersionTypeFromString(this.SemVer.Prerelease);
        }

        private static DateTime? GetReleaseTimeUtcFromAssembly(Assembly assembly)
        {
            var att = assembly.GetCustomAttribute(typeof(ReleaseDateTimeUtcAttribute)) as ReleaseDateTimeUtcAttribute;
            return att?.ReleaseDateTimeUtc;
        }
    }
}
