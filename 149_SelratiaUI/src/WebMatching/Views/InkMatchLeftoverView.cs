/*
 * Empty view class; WebMatchingModule pairs it with InkMatchLeftoverViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchLeftoverView: RamphastosView
{
}
