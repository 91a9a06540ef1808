/*
 * Empty view class; everything it does comes from RamphastosView.
 */
using Selratia.Ui.TabMenu.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Settings.UserSettings.UserShortcutSettings.Views
{
    public class ShortcutSettingsDetailsView : RamphastosView
    {
    }
}
