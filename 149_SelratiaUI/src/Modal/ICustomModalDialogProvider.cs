/*
 * Pushes a modal dialog built from CustomDialogSettings and returns the CustomModalViewModel
 * created for it.
 */
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;

namespace Selratia.Ui.Modal
{
    public interface ICustomModalDialogProvider
    {
        CustomModalViewModel PushCustomModalDialog(CustomDialogSettings customDialogSettings);
    }
}
