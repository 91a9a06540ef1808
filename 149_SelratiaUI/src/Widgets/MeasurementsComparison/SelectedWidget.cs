namespace Selratia.Ui.Widgets.MeasurementsComparison;

/// <summary>
/// The view shown in the measurements comparison. The int value is what the view sends to
/// UpdateSelectedWidgetIdCommand and what the user settings keep as AverageMeasuringWidgetId, so
/// the spectrum chart, the setting's default 0, is shown unless the image view was chosen.
/// </summary>
public enum SelectedWidget
{
    SpectrumChart = 0,
    ImageMeasurementPoint = 1
}
