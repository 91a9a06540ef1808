/*
 * An empty view class that relies entirely on its RamphastosView base.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class GlobalMaintenanceMessageSettingsView : RamphastosView
{
}
