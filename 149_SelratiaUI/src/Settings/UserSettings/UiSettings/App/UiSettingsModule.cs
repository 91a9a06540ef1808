/*
 * Sets up the UI settings page when the module is configured. It loads the page's stylesheet, then
 * binds UiSettingsViewModel to UiSettingsView so that view displays that view model.
 */
using Selratia.Ui.Settings.UserSettings.UiSettings.ViewModels;
using Selratia.Ui.Settings.UserSettings.UiSettings.Views;
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.UiSettings.App
{
    public class UiSettingsModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadFiles();
            RegisterDataTemplates();
        }

        private void LoadFiles()
        {
            LoadCssFile("Colibri.Ui", "Settings/UserSettings/UiSettings/style/uiSettings.css");
        }

        private void RegisterDataTemplates()
        {
            DataTemplateManager.RegisterDataTemplate<UiSettingsViewModel, UiSettingsView>();
        }
    }
}
