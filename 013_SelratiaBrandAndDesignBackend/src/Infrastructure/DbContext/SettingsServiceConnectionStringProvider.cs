/*
 * Reads the two connection strings from the settings service for a platform. It looks first for a
 * platform-specific setting and then for the default one. It always reports SQL Server, so with
 * this provider BrandAndDesignDbContextProvider never takes its SQLite path.
 */
using System;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Abstractions.Entities;
using Constants = Selratia.BrandAndDesign.Backend.Constants;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext
{
    public class SettingsServiceConnectionStringProvider : IConnectionStringProvider
    {
        private readonly ISettingsServiceClient settingsServiceClient;

        public SettingsServiceConnectionStringProvider(ISettingsServiceClient settingsServiceClient)
        {
            this.settingsServiceClient = settingsServiceClient;
        }

        public DatabaseTypeEnum DatabaseType()
        {
            // Fixed, whatever the stored connection strings contain.
            return DatabaseTypeEnum.MsSql;
        }

        public async Task<string> GetSelratiaConnectionStringAsync(string platformId)
        {
            var selratiaDatabaseSetting = await TryGetSetting(platformId, Constants.SelratiaDatabaseKey);
            // When neither a platform nor a default setting exists, the result is an empty string
            // instead of null.
            return selratiaDatabaseSetting?.Value ?? "";
        }

        public async Task<string> GetBrandAndDesignConnectionStringAsync(string platformId)
        {
            var brandAndDesignDatabaseSetting = await TryGetSetting(platformId, Constants.BrandAndDesignDatabaseKey);
            return brandAndDesignDatabaseSetting?.Value ?? "";
        } 
        
        private async Task<CustomSetting?> TryGetSetting(string platformId, string settingId)
        {
            /*
               First Check whether the setting is set for a platform
               If not, try to get the default setting
            */
            CustomSetting? setting = await this.settingsServiceClient.TryGetSetting(
                platformId, settingId, false );

            // Only a null result triggers the fallback. A platform setting that exists with an
            // empty value is returned as is and hides the default.
            if ( setting is null )
            {
                // try to get the default setting
                setting = await this.settingsServiceClient.TryGetSetting(
                    platformId, settingId, true );
            }
            return setting;
        }
    }
}
