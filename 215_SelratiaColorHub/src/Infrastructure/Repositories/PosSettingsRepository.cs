/*
 * Looks up application settings by name through the shared base repository, which is handed the
 * context's Settings set.
 */
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <inheritdoc />
public class PosSettingsRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<Setting>> logger) : BaseRepository<Setting>(contextProvider, () => contextProvider.GetDbContext().Settings, logger), IPosSettingsRepository
{
    /// <inheritdoc />
    public async Task<Setting> FindSettingByName(string name)
    {
        // Exact name match; EF returns null when no setting has that name, even though the return
        // type is not marked nullable.
        return await Dbset().FirstOrDefaultAsync(setting => setting.Name == name);
    }
}
