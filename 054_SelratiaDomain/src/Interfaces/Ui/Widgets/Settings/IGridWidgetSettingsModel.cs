namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the attribute grid widget; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface IGridWidgetSettingsModel : IWidgetSettingsModel
{
}
