namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Checks reachability and authorization separately.
/// </summary>
public interface IPlatformServicesAccessor
{
    /// <summary>
    /// Determines whether the PlatformService is available.
    /// </summary>
    /// <param name="ct">An optional cancellation token.</param>
    /// <returns>true, if the PlatformService is available.</returns>
    Task<bool> IsAvailableAsync(CancellationToken ct = default);

    /// <summary>
    /// Determines whether the client ID is authorized to access the PlatformService.
    /// </summary>
    /// <param name="ct">An optional cancellation token.</param>
    /// <returns>True, if the client has authorized access, false otherwise.</returns>
    Task<bool> IsAuthorizedAsync(CancellationToken ct = default);
}
