/*
 * Declares a settings repository with a single extra lookup of a Setting by name.
 */
using Selratia.ColorHub.Domain.Settings;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IPosSettingsRepository : IBaseRepository<Domain.Settings.Setting>
{
    Task<Setting> FindSettingByName(string name);
}
