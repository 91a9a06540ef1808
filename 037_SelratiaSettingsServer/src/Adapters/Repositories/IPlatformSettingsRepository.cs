/*
 * Contract for platform settings: read by platform id, updated or added as a whole entity, and
 * deleted by one id.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Adapters.Repositories
{
    public interface IPlatformSettingsRepository 
    {
        Task<PlatformSettings> GetSettings(string platformId);

        Task<int> UpdateSetting(PlatformSettings setting);

        Task<int> AddSetting(PlatformSettings setting);

        Task<int> DeleteSetting(string id);
    }
}
