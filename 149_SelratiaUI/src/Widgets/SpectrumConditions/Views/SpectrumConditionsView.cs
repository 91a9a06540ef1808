/*
 * Empty view type; all of its behavior comes from the base view.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectrumConditions.Views;

internal class SpectrumConditionsView : RamphastosView
{
}
