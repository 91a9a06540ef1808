/*
 * Base contract for modal dialog view models, exposing whether modal mode is active.
 */
namespace Selratia.Ui.Modal
{
    public interface IModalDialogViewModel
    {
        bool ModalModeActive { get; }
    }
}
