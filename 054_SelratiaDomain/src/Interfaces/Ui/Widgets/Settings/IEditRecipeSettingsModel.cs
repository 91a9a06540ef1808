namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

/// <summary>
/// Stored settings of the recipe editing view; the interface also names the settings type when a widget
/// looks up its model.
/// </summary>
public interface IEditRecipeSettingsModel : IWidgetSettingsModel
{
}
