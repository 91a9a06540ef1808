/*
 * Looks up service URLs in the settings service for the current platform. It tries the
 * platform-specific setting first and falls back to the default setting. When neither exists, the
 * URL is an empty string. Only the platform-services URL is offered synchronously, by blocking on
 * the async lookup.
 */
using System;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Abstractions.Entities;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices
{
    public class ServiceEndpointProvider : IServiceEndpointProvider
    {
        private readonly ISettingsServiceClient settingsServiceClient;
        private readonly IColibriPlatformProvider platformProvider; 
        public ServiceEndpointProvider(ISettingsServiceClient settingsServiceClient,  IColibriPlatformProvider platformProvider)
        {
            this.settingsServiceClient = settingsServiceClient;
            this.platformProvider = platformProvider;
        }
        public async Task<string> GetColorHubEndpointAsync()
        {
            string platformId = this.platformProvider.GetPlatformId();
            var colorHubEndPoint = await TryGetSetting(platformId, Constants.ColorHubBackendUrlKey);
            // An empty string is returned when no platform or default setting exists; callers such
            // as ColorHubConcernService must cope with it.
            return colorHubEndPoint?.Value ?? "";
            
        }

        private async Task<CustomSetting?> TryGetSetting(string platformId, string settingId)
        {
            /*
               First Check whether the setting is set for a platform
               If not, try to get the default setting
            */
            CustomSetting? setting = await this.settingsServiceClient.TryGetSetting(
                platformId, settingId, false );

            // The default lookup runs only when the platform lookup returns null, never when it
            // finds a setting with an empty value.
            if ( setting is null )
            {
                // try to get the default setting
                setting = await this.settingsServiceClient.TryGetSetting(
                    platformId, settingId, true);
            }
            return setting;
        }

        public string GetPlatform()
        {
            return this.platformProvider.GetPlatformId();
        }

        public string GetPlatformServicesBackendUrl()
        {
            string platformId = this.platformProvider.GetPlatformId();
            // Blocks on a thread-pool task. Unlike .Result, GetAwaiter().GetResult() rethrows the
            // original exception instead of wrapping it in an AggregateException.
            CustomSetting? platformServicesBackendUrl = Task.Run(() => this.TryGetSetting(platformId,
                Constants.PlatformServicesBackendUrlKey)).GetAwaiter().GetResult();
            return platformServicesBackendUrl?.Value ?? "";
        }
    }
}
