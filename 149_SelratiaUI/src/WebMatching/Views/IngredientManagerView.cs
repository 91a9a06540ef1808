/*
 * Empty view class; WebMatchingModule pairs it with IngredientManagerViewModel as template.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class IngredientManagerView : RamphastosView
{
}
