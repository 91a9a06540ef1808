using ObriLin.Core;

namespace Selratia.Ui;

/// <summary>
/// Bootstrap touch spin plugin, loaded into the footer after Bootstrap.
/// </summary>
public class BootstrapTouchSpinModule : RamphastosModule
{
	protected override void Configure()
	{
		// Our module depends on an existing module.
		Import(new BootstrapModule());
		LoadFooterJsFile("Colibri.Ui", "js/bootstrap/bootstrap.touchspin.js");
	}
}
