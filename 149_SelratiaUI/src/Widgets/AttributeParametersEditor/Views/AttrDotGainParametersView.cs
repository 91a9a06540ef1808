/*
 * Empty view paired with the ParametersDotGain editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrDotGainParametersView : RamphastosView
{
}
