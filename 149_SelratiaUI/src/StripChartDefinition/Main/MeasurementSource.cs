/*
 * Lists where measurement data comes from: a measurement, the database, a CxF file, or a CIELab
 * computation.
 */
namespace Selratia.Ui.StripChartDefinition.Main
{
	public enum MeasurementSource
	{
		Measure,
		Database,
		Cxf,
		CieLabComputation
	}
}
