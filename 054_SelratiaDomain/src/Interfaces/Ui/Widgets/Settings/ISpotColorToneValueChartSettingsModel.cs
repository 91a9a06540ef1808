namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the spot colour tone value chart widget; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface ISpotColorToneValueChartSettingsModel : IWidgetSettingsModel
{
}
