/*
 * Configures the averaging measurement-assignment widget. It imports the measurements-averaging
 * module, loads this widget's stylesheet, and maps AveragingMeasurementAssignmentViewModel to
 * AveragingMeasurementAssignmentView.
 */
using Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementAssignment.Views;
using Selratia.Ui.Widgets.MeasurementsAveraging.App;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementAssignment.App
{
    public class AveragingMeasurementAssignmentModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new MeasurementsAveragingModule());

            LoadCssFile("Selratia.Ui", "Widgets/MeasurementAssignment/style/averagingMeasurementAssignment.css");
            DataTemplateManager.RegisterDataTemplate<AveragingMeasurementAssignmentViewModel,
                AveragingMeasurementAssignmentView>();
        }
    }
}
