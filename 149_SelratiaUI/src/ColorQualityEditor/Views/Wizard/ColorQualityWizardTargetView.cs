/*
 * Subclass of RamphastosView with an empty body and no added members.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Views.Wizard;

public class ColorQualityWizardTargetView : RamphastosView
{
}
