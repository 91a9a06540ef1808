using System;
using Semver;

namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The version of the running program, which a licence's version limits are checked against.
/// </summary>
public interface IColibriVersionProvider
{
    SemVersion SemVer { get; }

    DateTime ReleaseDateTimeUtc { get; }
}
