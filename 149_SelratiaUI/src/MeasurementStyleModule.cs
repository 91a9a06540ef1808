/*
 * Loads only the measurements stylesheet from the Measurements/style folder.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class MeasurementStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "Measurements/style/measurementsStyle.css");
    }
}
