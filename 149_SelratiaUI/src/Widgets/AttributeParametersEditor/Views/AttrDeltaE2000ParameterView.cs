/*
 * Empty view paired with the ParametersDeltaE2000 editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDeltaE2000ParameterView : RamphastosView
{
}
