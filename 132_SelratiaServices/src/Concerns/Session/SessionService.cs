/*
 * Creates a session on the platform services backend by posting an empty body to the session
 * endpoint, whose base URL comes from the user's settings. It reads the response as a
 * session-creation DTO and returns that DTO's session ID. Failures are logged and rethrown.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Concerns.Session;

public class SessionService : ISessionService
{
    private readonly IUserState userState;
    private readonly IConcernHttpClient concernHttpClient;
    private readonly IColibriLoggerSingleton logger;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    public SessionService(IUserState userState, IConcernHttpClient concernHttpClient, IColibriLoggerSingleton logger,
        IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.userState = userState;
        this.concernHttpClient = concernHttpClient;
        this.logger = logger;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    public async Task<string> CreateSessionAsync(CancellationToken ct = default)
    {
        try
        {
            var settings = userState.GetSettingsDto();
            ArgumentNullException.ThrowIfNull(settings, "settingsDto");

            var emptyContent = new StringContent("");
            var url = $"{settings.ExternalUrlPlatformServicesBackend}/api/v1/session/";
            var response = await concernHttpClient.SendAsync(new Uri(url), HttpMethod.Post, emptyContent, ct);
            // The response interpreter decides how a non-success status is handled; this method
            // only reads SessionId from the DTO the interpreter returns.
            var creationResponse = await httpResponseMessageInterpreter.ReadAsTypeAsync<SessionCreationResponseDto>(response, ct);
            // A null SessionId comes back as an empty string, so callers must test for empty
            // rather than null.
            return creationResponse.SessionId ?? "";
        }
        catch (Exception e)
        {
            logger.Error("Could not create sub process concern session ID.", e);
            throw;
        }
    }
}
