/*
 * Removes a given modal view model from the stack and returns a bool result.
 */
namespace Selratia.Ui.Modal
{
    public interface IModalStackViewModel
    {
        bool RemoveModal(IAbstractModalViewModel modalDialogViewModel);
    }
}
