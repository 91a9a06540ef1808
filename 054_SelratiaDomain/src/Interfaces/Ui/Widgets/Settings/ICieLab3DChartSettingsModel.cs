namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the CIELab 3D chart widget; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface ICieLab3DChartSettingsModel : IWidgetSettingsModel
{
}
