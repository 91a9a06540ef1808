/*
 * Takes a list of user command shortcut settings to apply.
 */
using Selratia.Domain.DbEntities.Settings.UserShortcuts;

namespace Selratia.Ui.Main
{
    public interface IShortcutsHandler
    {
        void UpdateUserShortcuts(List<UserCommandShortcutsSettings> shortcutSettings);
    }
}
