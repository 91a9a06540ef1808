/*
 * Internal empty view paired with the ParameterDeltaDensityLambdaMax editor.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

internal class AttrDeltaDensityLambdaMaxParametersView : RamphastosView
{
}
