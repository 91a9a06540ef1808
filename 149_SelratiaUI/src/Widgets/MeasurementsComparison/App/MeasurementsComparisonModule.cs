/*
 * Registers the measurements comparison widget. It loads the comparison stylesheet from the
 * Selratia.Ui resources and pairs MeasurementsComparisonViewModel with MeasurementsComparisonView.
 * The averaging module imports it, so both come up together.
 */
using Selratia.Ui.Widgets.MeasurementsComparison.ViewModels;
using Selratia.Ui.Widgets.MeasurementsComparison.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementsComparison.App;

public class MeasurementsComparisonModule : RamphastosModule
{
    protected override void Configure()
    {
        this.LoadFiles();
        this.RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        this.LoadCssFile("Selratia.Ui", "Widgets/MeasurementsComparison/style/measurementsComparison.css");
    }

    private void RegisterDataTemplates()
    {
        this.DataTemplateManager.RegisterDataTemplate<MeasurementsComparisonViewModel, MeasurementsComparisonView>();
    }
}
