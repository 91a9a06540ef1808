/*
 * Empty view paired with the ParametersDinE99 editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDinE99ParametersView : RamphastosView
{
}
