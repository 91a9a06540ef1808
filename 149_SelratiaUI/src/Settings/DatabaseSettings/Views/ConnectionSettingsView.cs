/*
 * An empty view type that adds nothing to the RamphastosView it inherits.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class ConnectionSettingsView : RamphastosView
{
}
