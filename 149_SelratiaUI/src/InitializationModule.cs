/*
 * Loads initialization.js through LoadFooterJsFile, outside any AngularJS module.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class InitializationModule : RamphastosModule
{
	protected override void Configure()
	{
		LoadFooterJsFile("Colibri.Ui", "js/utilities/initialization.js");
	}
}
