/*
 * Declares the view class that DataModule pairs with NoDataFoundViewModel; it adds no members.
 */
using Selratia.Ui.Data.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Data.Views
{
    internal class NoDataFoundView : RamphastosView
    {
    }
}
