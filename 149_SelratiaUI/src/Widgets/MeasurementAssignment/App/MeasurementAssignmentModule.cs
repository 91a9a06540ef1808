/*
 * Configures the measurement-assignment widget. It adds an AngularJS module bundling a sortable
 * library with the widget script, loads the stylesheet, and maps two view model types onto the
 * same MeasurementAssignmentView.
 */
using Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementAssignment.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.MeasurementAssignment.App
{
    public class MeasurementAssignmentModule : RamphastosModule
    {
        protected override void Configure()
        {
            AngularJsModules.Add(MeasurementAssignmentJsModule());

            LoadCssFile("Selratia.Ui", "Widgets/MeasurementAssignment/style/measurementAssignment.css");
            // The abstract sample view model and the job-measurement view model share one view, so
            // either kind renders through MeasurementAssignmentView.
            DataTemplateManager.RegisterDataTemplate<AbstractSampleMeasurementAssignmentViewModel,
                MeasurementAssignmentView>();
            DataTemplateManager.RegisterDataTemplate<JobMeasurementMeasurementAssignmentViewModel,
                MeasurementAssignmentView>();
        }

        public static AngularJsModule MeasurementAssignmentJsModule()
        {
            var module = new AngularJsModule("measurementAssignmentApp");
            // The sortable library is added to the module ahead of the widget's own script.
            module.AddFile(new JsFile("Selratia.Ui", "js/ng-sortable/ng-sortable.min.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Widgets/MeasurementAssignment/js/measurementAssignmentApp.js"));
            return module;
        }
    }
}
