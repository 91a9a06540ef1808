/*
 * An empty view class whose behaviour all comes from its RamphastosView base.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class B01SettingsView : RamphastosView
{
}
