/*
 * Derives from RamphastosView and adds no fields, properties or methods.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Views.Tabs;

public class LimitsGroupTabView : RamphastosView
{
}
