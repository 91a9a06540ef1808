/*
 * Configures the spectrum-conditions editor by registering its view model with its view and
 * loading the editor's stylesheet from the UI resources.
 */
using Selratia.Ui.Widgets.SpectrumConditionsEditor.ViewModels;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectrumConditionsEditor.App;

public class EditSpectrumConditionsViewModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<EditSpectrumConditionsViewModel, EditSpectrumConditionsView>();

        LoadCssFile("Colibri.Ui", "Colibri.Ui",
            "Widgets/SpectrumConditionsEditor/style/spectrumConditionEditorStyle.css");
    }
}
