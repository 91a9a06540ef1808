/*
 * Declares an empty view class that takes all its behavior from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Formulation.Views;
public class FormulationView : RamphastosView
{
}
