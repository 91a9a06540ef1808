/*
 * Empty view paired with the ParametersSmartmatchDelta editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrSmartmatchResultParameterView : RamphastosView
{
}
