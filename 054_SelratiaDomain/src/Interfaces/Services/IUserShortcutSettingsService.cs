using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IUserShortcutSettingsService
{
    /// <summary>
    /// Do not return <code>null</code>;
    /// </summary>
    /// <param name="cancellationToken"></param>
    Task<List<UserCommandShortcutsSettings>> LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken cancellationToken);
    /// <summary>
    /// True when the settings were stored; run QuicklyValidate first to reject duplicates.
    /// </summary>
    Task<bool> SaveUserCommandShortcutsSettingsForCurrentUserAsync(List<UserCommandShortcutsSettings> settings, CancellationToken cancellationToken);

    /// <summary>
    /// Quakly validates without any DB-Query. Checkes also for doublets or wrong OIDs.
    /// </summary>
    /// <param name="userShortcutSettings"></param>
    /// <returns>True if is valid</returns>
    bool QuicklyValidate(IList<UserCommandShortcutsSettings> userShortcutSettings);

    /// <summary>
    /// Validations is using the DB on to check whether top-level-menu-items or commands still exist.
    /// Removes those <see cref="UserCommandShortcutsSettings"/> directly.
    /// Does not check for duplicates or empty or wrong Oids. Use <see cref="QuicklyValidate"/> to check that.
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <param name="userShortcutSettings"></param>
    /// <returns>All founded invalidations. The dictionary is grouped by the corresponding <see cref="UserCommandShortcutsSettings"/> of <see cref="UserCommandShortcutsSettings"/> "UserCommandShortcutsSettings.Id".</returns>
    Task<Dictionary<Guid, List<InvalidCommandShortcutsSettingsPart>>> CheckAndUpdateAsync(IList<UserCommandShortcutsSettings> userShortcutSettings, CancellationToken cancellationToken);
}
