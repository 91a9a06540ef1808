/*
 * Registers the formulation widget with the UI framework: Configure loads the widget's stylesheet
 * from the Selratia.Ui location and maps FormulationViewModel to FormulationView, so that view
 * model is displayed with that view.
 */
using Selratia.Ui.Widgets.Formulation.ViewModels;
using Selratia.Ui.Widgets.Formulation.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Formulation.App
{
    public class FormulationModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Selratia.Ui", "Widgets/Formulation/style/formulation.css");
            DataTemplateManager.RegisterDataTemplate<FormulationViewModel, FormulationView>();
        }

    }
}
