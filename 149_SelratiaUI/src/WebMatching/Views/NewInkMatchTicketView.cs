/*
 * Empty view class; WebMatchingModule pairs it with NewInkMatchTicketViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class NewInkMatchTicketView: RamphastosView
{
}
