/*
 * Configures the averaging-assignment widget: Configure loads its stylesheet, then maps three view
 * model types onto one shared view.
 */
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.App;

public class MeasurementsAveragingAssignmentModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadFiles();
        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        LoadCssFile("Selratia.Ui", "Widgets/MeasurementsAveragingAssignment/style/measurementAveragingAssignment.css");
    }

    private void RegisterDataTemplates()
    {        
        // All three view models render through the same view, so any layout difference must come
        // from view model state, such as the Show flags set by the single-assignment view model.
        DataTemplateManager.RegisterDataTemplate<SequentialMeasurementsAveragingAssignmentViewModel, MeasurementsAveragingAssignmentView>();
        DataTemplateManager.RegisterDataTemplate<AllOverWhiteFirstMeasurementsAveragingAssignmentViewModel, MeasurementsAveragingAssignmentView>();
        DataTemplateManager.RegisterDataTemplate<SingleMeasurementAssignmentViewModel, MeasurementsAveragingAssignmentView>();
    }
}
