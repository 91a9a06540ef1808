/*
 * Loads four conquer stylesheets in this order: style.css, style-responsive.css, style-conquer.css
 * and themes/default.css. It adds no scripts.
 */
using ObriLin.Core;

namespace Selratia.Ui;

[Obsolete("Remove as soon as all UI are converted to mosaic style.")]
public class ConquerModule : RamphastosModule
{
	protected override void Configure()
	{
		LoadCssFile("Colibri.Ui", "style/conquer/css/style.css");
		LoadCssFile("Colibri.Ui", "style/conquer/css/style-responsive.css");
		LoadCssFile("Colibri.Ui", "style/conquer/css/style-conquer.css");
		LoadCssFile("Colibri.Ui", "style/conquer/css/themes/default.css");
	}
}
