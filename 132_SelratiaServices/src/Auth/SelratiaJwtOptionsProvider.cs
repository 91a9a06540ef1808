/*
 * Every member calls the service synchronously and returns the result as an already completed
 * task, so no work runs asynchronously.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Services.Auth;

/// <summary>
/// Exposes the options of SelratiaJwtService through the external IJwtOptionsProvider interface.
/// </summary>
public class SelratiaJwtOptionsProvider(
    SelratiaJwtService selratiaJwtService) : IJwtOptionsProvider
{
    public JwtOptionsDto GetJwtOptions(string platform, bool forceLoad, CancellationToken ct = default)
    {
        return selratiaJwtService.GetJwtOptions(platform, forceLoad, ct);
    }

    public Task<JwtOptionsDto> GetJwtOptionsAsync(string platform, bool forceLoad, CancellationToken ct = default)
    {
        // The caller waits for the whole lookup, which may include a settings-server load when the
        // cache is empty, before it gets the task back.
        return Task.FromResult(GetJwtOptions(platform, forceLoad, ct));
    }

    public Task<JwtVerificationOptionsDto> GetJwtVerificationOptionsDtoAsync(string platform, bool forceLoad,
        CancellationToken ct = default)
    {
        // Verification options come from the same JwtOptionsDto the signing path returns,
        // including any cached entry.
        return Task.FromResult(GetJwtOptions(platform, forceLoad, ct).GenerateVerificationOptionsDto());
    }
}
