/*
 * A modal view model that raises OnSelectElementModal through the OpenElementEventHandlerAsync
 * delegate.
 */
using Selratia.Domain.Events;

namespace Selratia.Ui.Modal
{
    public interface IModalSelectDialogViewModel : IModalDialogViewModel
    {
        event OpenElementEventHandlerAsync OnSelectElementModal;
    }
}
