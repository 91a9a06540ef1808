/*
 * Imports TabMenuModule, loads the attribute selection stylesheet and pairs
 * AttributeSelectionViewModel with AttributeSelectionView, so the selection widget brings its tab
 * menu dependency along.
 */
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using Selratia.Ui.Widgets.AttributeSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeSelection.App;

public class AttributeSelectionModule : RamphastosModule
{
	protected override void Configure()
	{
		Import(new TabMenuModule());
		LoadCssFile("Colibri.Ui", "Widgets/AttributeSelection/style/attributeSelection.css");
		DataTemplateManager.RegisterDataTemplate<AttributeSelectionViewModel, AttributeSelectionView>();
	}
}
