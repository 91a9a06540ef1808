/*
 * An empty view class that only inherits from RamphastosView and adds no members.
 */
namespace Selratia.Ui.ConversionTools.QcJobConversion.Views;
using ObriLin.Core;

public class QcJobConversionView : RamphastosView
{
}
