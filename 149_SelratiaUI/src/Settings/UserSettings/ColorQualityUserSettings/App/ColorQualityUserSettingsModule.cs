/*
 * Sets up the colour quality user settings UI by first loading its stylesheet from this assembly
 * and then mapping ColorQualityUserSettingsViewModel to ColorQualityUserSettingsView.
 */
using Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.ViewModels;
using Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.Views;
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.App;

public class ColorQualityUserSettingsModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFiles();
        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        // If the assembly has no name, string.Empty is passed as the assembly name.
        LoadCssFile(GetType().Assembly.GetName().Name ?? string.Empty, "Settings/UserSettings/ColorQualityUserSettings/style/colorQualityUserSettings.css");
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<ColorQualityUserSettingsViewModel, ColorQualityUserSettingsView>();
    }
}
