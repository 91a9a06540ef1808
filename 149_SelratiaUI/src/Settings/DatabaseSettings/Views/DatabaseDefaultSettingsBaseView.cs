/*
 * An empty view type whose behaviour all comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class DatabaseDefaultSettingsBaseView : RamphastosView
{
}
