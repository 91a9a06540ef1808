using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces
{
    /// <summary>
    /// Lets a view model veto or defer closing while unsaved changes exist.
    /// </summary>
    public interface IClosableAware
    {
        /// <summary>
        /// ViewModels which implement this interface should check if all modifications (if any) are saved.
        /// If not, the touched ViewModel is supposed to show a modal dialog asking the user to save or not
        /// to save any changes.
        /// All of this is the responsibility of the final frontend ViewModel.
        /// If all data are saved, this method returns true, otherwise false.
        /// </summary>
        /// <returns>true if all changes are saved, false otherwise</returns>
        bool CanClose();

        /// <summary>
        /// After the task has ended, the closingActionToBeContinued is called. It is expected, that this action does the real close.
        /// 
        /// It is expected that the caller has already checked that the current ViewModel can close safely, for example by calling
        /// <see cref="CanClose"/> directly by yourself and then calling this method with empty action.
        /// </summary>
        /// <param name="closingActionToBeContinued">The code / method to be called after the task has ended</param>
        Task TryCloseWithActionAsync(Func<Task> closingActionToBeContinued, CancellationToken ct);
    }
}
