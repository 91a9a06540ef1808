/*
 * Configures the tone-value selection dialog. It loads the dialog's stylesheet and imports the
 * multiple-selection module, whose view model the dialog is built around. It then maps the dialog
 * view model to its view through the data template manager.
 */
using Selratia.Framework.Architecture;
using Selratia.Ui.MultipleSelection.App;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.ViewModels;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.ToneValueSelection.App
{
    public class ToneValueSelectionDialogModule : RamphastosModule
    {
        protected override void Configure()
        {
            // The stylesheet path is resolved relative to the Selratia.Ui assembly.
            LoadCssFile("Selratia.Ui",
                "StripChartDefinition/ToneValueSelection/Style/toneValueSelectionDialog.css");
            Import(new MultipleSelectionModule());
            DataTemplateManager.RegisterDataTemplate<ToneValueSelectionDialogViewModel, ToneValueSelectionDialogView>();
        }
    }
}
