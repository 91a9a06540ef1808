/*
 * Configures the selection widget module: loads the widget's stylesheet and registers a data
 * template that pairs the selection view model with its view.
 */
using Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;
using Selratia.Ui.Widgets.NameableWithOidSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.NameableWithOidSelection.App;

public class NameableWithOidSelectionModule : RamphastosModule {
    protected override void Configure() {
        base.LoadCssFile("Colibri.Ui", "Widgets/NameableWithOidSelection/Style/nameableWithOidSelection.css");

        DataTemplateManager.RegisterDataTemplate<NameableWithOidSelectionViewModel, NameableWithOidSelectionView>();
    }
}
