/*
 * Declares an empty view type derived from RamphastosView, with no members of its own.
 */
namespace Selratia.Ui.AniloxRollerEditor.Views;

using ObriLin.Core;

public class AniloxRollerEditorBaseView : RamphastosView
{
	public AniloxRollerEditorBaseView()
	{
	}
}
