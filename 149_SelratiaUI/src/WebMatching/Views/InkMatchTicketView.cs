/*
 * Empty view class; WebMatchingModule pairs it with InkMatchTicketViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchTicketView: RamphastosView
{
}
