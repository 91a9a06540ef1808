namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the recipe correction history widget; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface IRecipeCorrectionHistorySettingsModel : IWidgetSettingsModel
{
}
