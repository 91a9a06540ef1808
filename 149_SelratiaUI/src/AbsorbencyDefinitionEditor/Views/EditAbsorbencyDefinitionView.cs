/*
 * An empty view class whose behavior comes entirely from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.AbsorbencyDefinitionEditor.Views;

public class EditAbsorbencyDefinitionView : RamphastosView
{
}
