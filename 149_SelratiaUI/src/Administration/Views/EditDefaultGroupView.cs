/*
 * Declares an empty RamphastosView subclass for the default group editing dialog, adding no
 * members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Administration.Views;

public class EditDefaultGroupView : RamphastosView
{
}
