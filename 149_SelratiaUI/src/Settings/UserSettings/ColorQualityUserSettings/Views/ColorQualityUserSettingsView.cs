/*
 * An empty view type that the module registers for ColorQualityUserSettingsViewModel;
 * RamphastosView supplies all of its behaviour.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.ColorQualityUserSettings.Views;

public class ColorQualityUserSettingsView : RamphastosView
{
}
