/*
 * Builds the user settings UI by importing five modules in this order: UI, colour quality, the
 * parent page's own submodule, shortcuts and file downloads.
 */
using ObriLin.Core;
using UserSettingsUiModule = Selratia.Ui.Settings.UserSettings.Parent.App.UserSettingsModule;

namespace Selratia.Ui.Settings.UserSettings.Parent.App;

public class UserSettingsModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(new UserSettings.UiSettings.App.UiSettingsModule());
        Import(new UserSettings.ColorQualityUserSettings.App.ColorQualityUserSettingsModule());
        Import(new UserSettingsSubModule());
        Import(new UserSettings.UserShortcutSettings.App.UserShortcutSettingsModule());
        Import(new FileDownloadSettings.App.FileDownloadSettingsViewModule());
    }
}

internal class UserSettingsSubModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ViewModels.UserSettingsViewModel, Views.UserSettingsView>();
        // The alias refers to the outer module's type only to get this assembly's name, which the
        // ! operator asserts is non-null.
        LoadCssFile(typeof(UserSettingsUiModule).Assembly.GetName().Name!, "Settings/UserSettings/Parent/style/userSettingsStyle.css");
    }
}
