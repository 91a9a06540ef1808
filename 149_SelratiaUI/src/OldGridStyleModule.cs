/*
 * Loads only the ui-grid stylesheet and adds no ui-grid script.
 */
using ObriLin.Core;

namespace Selratia.Ui;

[Obsolete("Remove as soon as all UI are converted to mosaic style.")]
public class OldGridStyleModule : RamphastosModule
{
	protected override void Configure()
	{
		LoadCssFile("Colibri.Ui", "style/uiGrid/ui-grid.min.css");
	}
}
