/*
 * Probes the platform services backend with two GET pings, one to the anonymous endpoint and one
 * to the authorized endpoint. The backend base URL is read from the current user's settings on
 * every call. Each method reports a non-success HTTP status as false. Any exception, including
 * missing settings or a malformed URL, is logged and rethrown to the caller.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Concerns.PlatformServices;

public class PlatformServicesAccessor : IPlatformServicesAccessor
{
    private IUserState userState;
    private IConcernHttpClient concernHttpClient;
    private IColibriLoggerSingleton logger;

    public PlatformServicesAccessor(IUserState userState, IConcernHttpClient concernHttpClient, IColibriLoggerSingleton logger)
    {
        this.userState = userState;
        this.concernHttpClient = concernHttpClient;
        this.logger = logger;
    }
    
    public async Task<bool> IsAvailableAsync(CancellationToken ct = default)
    {
        try
        {
            var settings = userState.GetSettingsDto();
            // Null settings throw here and land in the catch below, so the caller receives the
            // ArgumentNullException after it has been logged.
            ArgumentNullException.ThrowIfNull(settings, "settingsDto");

            var emptyContent = new StringContent("");
            var url = $"{settings.ExternalUrlPlatformServicesBackend}/api/ping/anonymous";
            var response = await concernHttpClient.SendAsync(
                new Uri(url),
                HttpMethod.Get,
                emptyContent,
                ct);
            // Any status outside 200–299 becomes false; only setup and transport failures reach
            // the catch block.
            return response.IsSuccessStatusCode;
        }
        catch (Exception e)
        {
            logger.Error("Could not availability of platform services", e);
            throw;
        }
    }

    public async Task<bool> IsAuthorizedAsync(CancellationToken ct = default)
    {
        try
        {
            var settings = userState.GetSettingsDto();
            ArgumentNullException.ThrowIfNull(settings, "settingsDto");

            var emptyContent = new StringContent("");
            var url = $"{settings.ExternalUrlPlatformServicesBackend}/api/ping/authorized";
            var response = await concernHttpClient.SendAsync(
                new Uri(url),
                HttpMethod.Get,
                emptyContent,
                ct);
            return response.IsSuccessStatusCode;
        }
        catch (Exception e)
        {
            logger.Error("Could not authorization of platform services", e);
            throw;
        }
    }
}
