using Microsoft.Extensions.Configuration;

namespace Selratia.SettingsServer.Client.Configuration
{
    /// <summary>
    /// Reads the settings client's connection data from configuration, under the same
    /// "SettingsServer_..." keys the desktop and the command lines use.
    /// </summary>
    public class NetCoreConfigurationReader
    {
        private readonly IConfiguration configuration;

        public NetCoreConfigurationReader(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public ClientConfig ProcessConfiguration()
        {
            return new ClientConfig
            {
                ApplicationUri = configuration["SettingsServer_ApplicationUri"],
                ApplicationUriScope = configuration["SettingsServer_ApplicationUriScope"],
                ClientId = configuration["SettingsServer_ClientId"],
                ClientSecret = configuration["SettingsServer_ClientSecret"],
                TenantId = configuration["SettingsServer_TenantId"],
                ApiKey = configuration["SettingsServer_ApiKey"]
            };
        }
    }
}
