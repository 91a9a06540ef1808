/*
 * Empty view paired with the ParametersStrengthLambdaUser editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrStrengthLambdaUserParameterView : RamphastosView
{
}
