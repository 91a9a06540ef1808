/*
 * Empty view class; WebMatchingModule pairs it with ColorantSetManagerBaseViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class ColorantSetManagerBaseView: RamphastosView
{
}
