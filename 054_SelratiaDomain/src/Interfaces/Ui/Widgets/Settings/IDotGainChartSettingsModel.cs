namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the dot gain chart widget; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface IDotGainChartSettingsModel : IWidgetSettingsModel
{
}
