/*
 * Empty view paired with the ParameterColorInconstancy editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrColorInconstancyParameterView: RamphastosView
{
}
