/*
 * Sets up the average measurements widget. Configure first imports the measurements averaging
 * assignment and comparison modules and loads this widget's stylesheet. It then registers
 * AverageMeasurementsView as the data template for AverageMeasurementsViewModel.
 */
using Selratia.Ui.Widgets.AverageMeasurements.ViewModels;
using Selratia.Ui.Widgets.AverageMeasurements.Views;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.App;
using Selratia.Ui.Widgets.MeasurementsComparison.App;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AverageMeasurements.App
{
    public class AverageMeasurementsModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadFiles();
            RegisterDataTemplates();
        }

        private void LoadFiles()
        {
            Import(new MeasurementsAveragingAssignmentModule());
            Import(new MeasurementsComparisonModule());
            
            LoadCssFile("Colibri.Ui", "Widgets/AverageMeasurements/style/averageMeasurements.css");
        }

        private void RegisterDataTemplates()
        {
            DataTemplateManager.RegisterDataTemplate<AverageMeasurementsViewModel, AverageMeasurementsView>();
        }
    }
}
