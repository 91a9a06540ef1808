/*
 * Empty view type deriving from RamphastosView, with no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ToDoList.Views;

public class ToDoListView : RamphastosView
{
}
