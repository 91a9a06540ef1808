/*
 * Empty view class that CustomPropertiesModule binds to BasePropertyViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.CustomProperties.Views.PropertyTypes;

public class BasePropertyView : RamphastosView
{
}
