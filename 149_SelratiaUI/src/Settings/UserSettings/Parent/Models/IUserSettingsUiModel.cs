/*
 * A user settings entry with a display name and id that supplies its own view model.
 */
namespace Selratia.Ui.Settings.UserSettings.Parent.Models;

public interface IUserSettingsUiModel
{
    public string DisplayName { get; }
    public string Id { get; }
    ColibriViewModel GetViewModel();
}
