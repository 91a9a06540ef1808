/*
 * Extends the modal dialog view model with a parameterless Close event.
 */
using System;

namespace Selratia.Ui.Modal
{
    public interface IClosableModalDialogViewModel : IModalDialogViewModel
    {
        event Action Close;
    }
}
