/*
 * Empty view class that GridModule pairs with every registered grid view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Grid.Views
{
    public class GridView : RamphastosView
    {
    }
}
