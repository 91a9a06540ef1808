using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// Command that builds the view model of one user settings page. Covariant, so every page's command
/// can be listed as a command for the base view model.
/// </summary>
public interface IUserSettingsCommand<out TViewModel> : ICommand, IBaseCommandSync<TViewModel>
    where TViewModel : ColibriViewModel
{
}
