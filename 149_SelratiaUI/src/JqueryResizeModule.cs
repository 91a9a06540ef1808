/*
 * Loads jquery.resize.js through LoadJsFile and creates no AngularJS module.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class JqueryResizeModule : RamphastosModule
{
	protected override void Configure()
	{
		LoadJsFile("Colibri.Ui", "js/jquery.resize.js");
	}
}
