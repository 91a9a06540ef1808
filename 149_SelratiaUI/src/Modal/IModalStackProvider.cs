/*
 * Exposes a ModalStackViewModel through a read-only property.
 */
using Selratia.Ui.Modal.ViewModels;

namespace Selratia.Ui.Modal
{
    public interface IModalStackProvider
    {
        ModalStackViewModel ModalStackViewModel { get; }
    }
}
