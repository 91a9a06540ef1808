/*
 * Empty view paired with the ParametersDeltaE94 editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDeltaE94ParametersView : RamphastosView
{
}
