/*
 * Empty view paired with the ParameterDensity editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDensityParametersView : RamphastosView
{
}
