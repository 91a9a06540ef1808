/*
 * Shared values for the settings client: a five-minute default cache lifetime, the relative API
 * paths appended to the server URL, and two response strings.
 */
namespace Selratia.SettingsServer.Client
{
    public static class Constants
    {
        public static TimeSpan DefaultCacheExpiration => TimeSpan.FromMinutes(5);

        public const string SettingsEndpoint = "/api/CustomSettings/";

        public const string PingEndpoint = "/api/Ping/";

        public const string PingResponse = "Pong";
        
        public const string Unauthorized = "unauthorized";
    }
}
