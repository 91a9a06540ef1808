/*
 * Empty view class; WebMatchingModule pairs it with WebMatchingViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class WebMatchingView: RamphastosView
{
}
