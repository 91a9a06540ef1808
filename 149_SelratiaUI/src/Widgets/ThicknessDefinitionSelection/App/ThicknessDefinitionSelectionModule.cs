/*
 * Registers a data template so that ThicknessDefinitionSelectionViewModel is shown with
 * ThicknessDefinitionSelectionView; the module configures nothing else.
 */
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.ViewModels;
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.ThicknessDefinitionSelection.App;

public class ThicknessDefinitionSelectionModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager
            .RegisterDataTemplate<ThicknessDefinitionSelectionViewModel, ThicknessDefinitionSelectionView>();
    }
}
