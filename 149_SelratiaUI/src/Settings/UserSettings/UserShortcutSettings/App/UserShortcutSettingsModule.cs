/*
 * Sets up the user shortcut settings page when the module is configured. It loads the page's
 * stylesheet, then registers two view-model-to-view pairs: one for the page and one for each
 * shortcut detail row.
 */
using Selratia.Ui.Settings.UserSettings.UserShortcutSettings.ViewModels;
using Selratia.Ui.Settings.UserSettings.UserShortcutSettings.Views;

namespace Selratia.Ui.Settings.UserSettings.UserShortcutSettings.App
{
    public class UserShortcutSettingsModule : ObriLin.Core.RamphastosModule
    {
        protected override void Configure()
        {
            LoadFiles();
            RegisterDataTemplates();
        }

        private void LoadFiles()
        {
            LoadCssFile("Colibri.Ui", "Settings/UserSettings/UserShortcutSettings/style/userShortcutSettings.css");
        }

        private void RegisterDataTemplates()
        {
            DataTemplateManager.RegisterDataTemplate<UserShortcutSettingsViewModel, UserShortcutSettingsView>();
            DataTemplateManager.RegisterDataTemplate<ShortcutSettingsDetailsViewModel, ShortcutSettingsDetailsView>();
        }
    }
}
