/*
 * Empty view class that WebMatchingModule pairs with InkMatchTicketTemplateViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchTicketTemplateView : RamphastosView
{
}
