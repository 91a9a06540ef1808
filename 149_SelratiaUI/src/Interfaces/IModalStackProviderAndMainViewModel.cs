using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// The main view model as the commands and UI services take it: it holds the modal stack, is the main view model
/// and shows toasts.
/// </summary>
public interface IModalStackProviderAndMainViewModel : IModalStackProvider, IMainViewModel, IToastProvider
{
}
