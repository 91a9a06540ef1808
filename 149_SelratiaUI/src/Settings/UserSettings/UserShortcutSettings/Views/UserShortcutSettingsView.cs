/*
 * Empty view class whose behaviour comes entirely from RamphastosView.
 */
using Selratia.Ui.Settings.UserSettings.UserShortcutSettings.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.UserShortcutSettings.Views
{
    public class UserShortcutSettingsView : RamphastosView
    {
    }
}
