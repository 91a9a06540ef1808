namespace Selratia.SettingsServer.Client
{
    /// <summary>
    /// Supplies the HttpClient the settings client sends its requests with.
    /// </summary>
    public interface IHttpClientProvider
    {
        HttpClient GetHttpClient();
    }
}
