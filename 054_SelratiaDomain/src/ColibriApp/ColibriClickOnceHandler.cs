namespace Selratia.Domain.ColibriApp;

/// <summary>
/// Placeholder type with no members.
/// </summary>
public class ColibriClickOnceHandler
{

    /// <summary>
    /// Asks the update location once with caching switched off, so that a proxy between here and
    /// the deployment server drops its cached copy of the manifest before the update check. Does
    /// nothing when there is no update location.
    /// </summary>
    public void SendNoCacheRequest()
    {
        var location = ColibriApplication.DeploymentUpdateLocation;
        if (location == null)
        {
            return;
        }
        using var client = new System.Net.Http.HttpClient();
        using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, location);
        request.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
        using var response = client.SendAsync(request).GetAwaiter().GetResult();
    }
}
