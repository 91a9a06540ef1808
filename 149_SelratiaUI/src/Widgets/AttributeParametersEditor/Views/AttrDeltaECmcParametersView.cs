/*
 * Empty view paired with the ParametersCmc editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDeltaECmcParametersView : RamphastosView
{
}
