/*
 * Declares an empty view type deriving from RamphastosView, with no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ConversionTools.ClassicBrandConversion.Views;

public class ClassicBrandConversionView : RamphastosView
{
}
