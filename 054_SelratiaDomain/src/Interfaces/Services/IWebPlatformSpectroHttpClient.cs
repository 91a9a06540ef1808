namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// HTTP client for the web platform spectro server: logs in against the server URL held in the
/// spectro client state and keeps its tokens there.
/// </summary>
public interface IWebPlatformSpectroHttpClient : IColibriHttpClient
{
}
