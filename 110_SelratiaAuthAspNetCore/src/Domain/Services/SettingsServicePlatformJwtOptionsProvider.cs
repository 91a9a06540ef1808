using System.Collections.Concurrent;
using Microsoft.Extensions.Configuration;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// The JWT options of each platform, read from the service's settings (section "Jwt:{platform}")
/// and kept in a cache shared by all instances until it is cleared or a load is forced.
/// </summary>
public class SettingsServicePlatformJwtOptionsProvider(IConfiguration configuration) : IJwtOptionsProvider
{
    private const string JwtSection = "Jwt";

    private static readonly ConcurrentDictionary<string, JwtOptionsDto> Cache = new();

    /// <summary>
    /// Forgets every cached platform, so the next request reads the settings again (keys may have rotated).
    /// </summary>
    public static void ClearCache() => Cache.Clear();

    public Task<JwtOptionsDto> GetJwtOptionsAsync(string platform, bool forceLoad, CancellationToken ct = default)
    {
        if (forceLoad || !Cache.TryGetValue(platform, out var options))
        {
            options = Load(platform);
            Cache[platform] = options;
        }

        return Task.FromResult(options);
    }

    public async Task<JwtVerificationOptionsDto> GetJwtVerificationOptionsDtoAsync(string platform, bool forceLoad, CancellationToken ct = default)
    {
        var options = await GetJwtOptionsAsync(platform, forceLoad, ct);
        return options.GenerateVerificationOptionsDto();
    }

    private JwtOptionsDto Load(string platform)
    {
        var section = configuration.GetSection(JwtSection).GetSection(platform);
        if (!section.Exists())
        {
            throw new InvalidOperationException($"No JWT settings for platform '{platform}'.");
        }

        return section.Get<JwtOptionsDto>() ?? throw new InvalidOperationException($"The JWT settings of platform '{platform}' are empty.");
    }
}
