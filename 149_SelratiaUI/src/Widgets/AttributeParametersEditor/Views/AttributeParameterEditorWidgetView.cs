/*
 * Empty view paired with AttributeParameterEditorWidgetViewModel in AttributeParametersModule.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttributeParameterEditorWidgetView : RamphastosView
{
}
