/*
 * Exposes the version as a semantic version, a System.Version, a version type and a UTC release
 * time, plus three caption strings.
 */
using Selratia.Domain.Constants;
using Semver;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IVersionHelper
{
    SemVersion SemVer { get; }

    VersionType VersionType { get; }

    DateTime ReleaseDateTimeUtc { get; }

    Version Version { get; }
        
    string VersionCaption();

    string ExtendedVersionCaption();

    string VersionAndReleaseTimeUtcCaption();
}
