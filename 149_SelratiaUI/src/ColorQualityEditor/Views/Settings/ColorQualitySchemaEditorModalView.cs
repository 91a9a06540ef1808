/*
 * Derives from RamphastosView and declares no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Views.Settings;

public class ColorQualitySchemaEditorModalView : RamphastosView
{
}
