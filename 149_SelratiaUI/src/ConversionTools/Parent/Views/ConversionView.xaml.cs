/*
 * View class for the conversion tools page, adding nothing to its base.
 */
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.Parent.Views;

public class ConversionView : RamphastosView
{
}
