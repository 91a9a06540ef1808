/*
 * Clipboard set and get share one signature: modal stack provider, main view model, a name and a
 * Task<bool> callback, with a Task<bool> result.
 */
using System;
using System.Threading.Tasks;
using Selratia.Ui.Modal;

namespace Selratia.Ui.Interfaces
{
    public interface IColibriUiClipboardService
    {
        Task<bool> SetStringAsync(IModalStackProvider modalStackProvider, IMainViewModel mainViewModel, string name, Func<Task<bool>> taskAfterOk);

        Task<bool> GetStringAsync(IModalStackProvider modalStackProvider, IMainViewModel mainViewModel, string name, Func<Task<bool>> taskAfterOk);
    }
}
