/*
 * An empty view type that the module registers for FileDownloadSettingsViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.FileDownloadSettings.Views;

public class FileDownloadSettingsView : RamphastosView
{
}
