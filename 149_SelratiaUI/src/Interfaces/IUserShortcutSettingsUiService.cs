/*
 * Declares two checks that report whether the current user may use each kind of shortcut.
 */
namespace Selratia.Ui.Interfaces;

public interface IUserShortcutSettingsUiService
{
    bool ColorQualityTemplateShortcutsAllowedForCurrentUser();
    bool RecipeShortcutsAllowedForCurrentUser();
}
