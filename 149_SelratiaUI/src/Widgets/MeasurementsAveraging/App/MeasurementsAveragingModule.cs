/*
 * Registers the measurements averaging widget. It imports the assignment and comparison modules,
 * loads the averaging stylesheet from the Selratia.Ui resources, and pairs
 * MeasurementsAveragingViewModel with MeasurementsAveragingView so the framework can render the
 * view model.
 */
using Selratia.Ui.Widgets.MeasurementsAveraging.ViewModels;
using Selratia.Ui.Widgets.MeasurementsAveraging.Views;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.App;
using Selratia.Ui.Widgets.MeasurementsComparison.App;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementsAveraging.App;

public class MeasurementsAveragingModule : RamphastosModule
{
    protected override void Configure()
    {
        this.LoadFiles();
        this.RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        // The dependent modules are imported before this module's own stylesheet and template are
        // set up, so one import of this module brings in the assignment and comparison widgets
        // too.
        this.Import(new MeasurementsAveragingAssignmentModule());
        this.Import(new MeasurementsComparisonModule());

        this.LoadCssFile("Selratia.Ui", "Widgets/MeasurementsAveraging/style/measurementsAveraging.css");
    }

    private void RegisterDataTemplates()
    {
        this.DataTemplateManager.RegisterDataTemplate<MeasurementsAveragingViewModel, MeasurementsAveragingView>();
    }
}
