/*
 * Declares an empty view derived from RamphastosView; all of its behaviour comes from the base.
 */
namespace Selratia.Ui.AniloxRollerEditor.Views;

using ObriLin.Core;

public class EditAniloxRollerView : RamphastosView
{
	public EditAniloxRollerView()
	{
	}
}
