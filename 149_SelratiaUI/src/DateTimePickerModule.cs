/*
 * Imports BootstrapModule and then adds the Bootstrap time and date pickers. Their two stylesheets
 * go through LoadCssFile, and their scripts go through LoadFooterJsFile rather than into an
 * AngularJS module.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class DateTimePickerModule : RamphastosModule
{
	protected override void Configure()
	{
		// Our module depends on an existing module.
		Import(new BootstrapModule());
		LoadCssFile("Colibri.Ui", "style/bootstrap/bootstrap-timepicker.css");
		LoadCssFile("Colibri.Ui", "style/bootstrap/datepicker.css");
		LoadFooterJsFile("Colibri.Ui", "js/bootstrap/bootstrap-timepicker.js");
		LoadFooterJsFile("Colibri.Ui", "js/bootstrap/bootstrap-datepicker.js");
	}
}
