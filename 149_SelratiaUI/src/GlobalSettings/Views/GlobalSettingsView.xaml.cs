/*
 * An empty view type deriving from RamphastosView and declaring no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.GlobalSettings.Views;

public class GlobalSettingsView : RamphastosView
{

}
