/*
 * Code-behind with no members, which EditSubstrateAbsorbencyModule pairs with the absorbency
 * editing view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.EditSubstrateAbsorbency.Views;

public class EditSubstrateAbsorbencyView : RamphastosView
{
}
