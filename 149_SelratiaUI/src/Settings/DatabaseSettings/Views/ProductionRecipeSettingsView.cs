/*
 * An empty view class whose behaviour all comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.Views;

public class ProductionRecipeSettingsView : RamphastosView
{
}
