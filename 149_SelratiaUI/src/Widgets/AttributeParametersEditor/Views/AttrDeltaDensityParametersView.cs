/*
 * Empty view paired with the ParameterDeltaDensity editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDeltaDensityParametersView : RamphastosView
{
}
