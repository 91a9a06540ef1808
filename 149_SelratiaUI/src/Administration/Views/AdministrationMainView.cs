/*
 * Declares an empty RamphastosView subclass for the administration main screen, adding no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Administration.Views;

public class AdministrationMainView : RamphastosView
{
}
