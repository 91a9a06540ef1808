/*
 * Pushes modal dialogs and pops them again; the button-based overloads return a ModalViewModel,
 * which is the type PopModalDialog takes. These overloads differ in whether a cancel button and
 * cancel action are given and in whether the actions are synchronous Func<bool> or Task-based.
 */
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.Modal
{
    public interface IModalDialogProvider
    {
        ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName, Func<bool> action, ModalDialogSize size);

        ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName, string cancelButtonName, Func<bool> action, Func<bool> cancelAction, ModalDialogSize size);
        ModalViewModel PushModalDialog(string title, IModalDialogViewModel viewModel, string actionButtonName, string cancelButtonName, Func<Task<bool>> action, Func<Task<bool>> cancelAction, ModalDialogSize size);
        /// <summary>
        /// Takes no title or button names, only a closable view model that can raise its own Close
        /// event.
        /// </summary>
        HeadlessModalViewModel PushHeadlessModalDialog(IClosableModalDialogViewModel viewModel, ModalDialogSize size);

        bool PopModalDialog(ModalViewModel aModalViewModel);
    }
}
