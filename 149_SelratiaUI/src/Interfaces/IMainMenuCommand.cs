using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// Command behind a main menu entry; it runs against the main view model, which also holds the modal stack.
/// </summary>
public interface IMainMenuCommand : ICommand, IBaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>
{
}
