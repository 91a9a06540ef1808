/*
 * Gathers the chart and job widget modules into one import. Configuring it calls Import on
 * fourteen widget modules and loads no files of its own. Five of these modules are reached through
 * the using directives above and the other nine through names qualified with Widgets.
 */
using ObriLin.Core;
using Selratia.Ui.Widgets.CieLab3DChart.App;
using Selratia.Ui.Widgets.Target.App;
using Selratia.Ui.Widgets.CieLab2DChart.App;
using Selratia.Ui.Widgets.ToneValueChart.App;
using Selratia.Ui.Widgets.GridChart.App;

namespace Selratia.Ui;

public class ChartModule : RamphastosModule
{
	protected override void Configure()
	{
		// Our module depends on an existing module.
		Import(new CieLab3DChartModule());
		Import(new CieLab2DChartModule());
		Import(new ToneValueChartModule());
        Import(new GridChartModule());
        // Widgets here resolves to Selratia.Ui.Widgets, because the file is in the namespace
        // Selratia.Ui.
        Import(new Widgets.SpectrumChart.App.SpectrumChartModule());
        Import(new Widgets.TargetStripComparisonChart.App.TargetStripComparisonChartModule());
        Import(new Widgets.TrendChart.App.TrendChartModule());
        Import(new Widgets.TrafficLight.App.TrafficLightModule());
        Import(new TargetWidgetModule());
        Import(new Widgets.JobConditions.App.JobConditionsModule());
        Import(new Widgets.JobLimits.App.JobLimitModule());
        Import(new Widgets.MeasurementAssignment.App.MeasurementAssignmentModule());
        Import(new Widgets.EvaluationConditionSelection.App.EvaluationConditionSelectionModule());
        Import(new Widgets.SpectralData.App.SpectralDataWidgetModule());
    }
}
