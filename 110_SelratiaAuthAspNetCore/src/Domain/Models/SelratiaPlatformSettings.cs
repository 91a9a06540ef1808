/*
 * Immutable settings holding one flag, set through the constructor, that turns on legacy platform
 * guessing.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Models;

public class SelratiaPlatformSettings(
    bool useLegacyPlatformGuessing) : IColibriPlatformSettings
{
    public bool UseLegacyPlatformGuessing { get; } = useLegacyPlatformGuessing;
}
