/*
 * Empty view class; WebMatchingModule pairs it with ColorantSetManagerViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class ColorantSetManagerView: RamphastosView
{
}
