/*
 * This clipboard service touches no clipboard. Both methods only await the supplied callback and
 * return its result, ignoring the modal stack provider, view model and name.
 */
using System;
using System.Threading.Tasks;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;

namespace Selratia.Ui.ContextMenu;

public class LocalSelratiaUiClipboardService : IColibriUiClipboardService
{
    public async Task<bool> SetStringAsync(IModalStackProvider modalStackProvider, IMainViewModel mainViewModel, string name,
        Func<Task<bool>> taskAfterOk)
    {
        return await taskAfterOk().ConfigureAwait(false);
    }

    public async Task<bool> GetStringAsync(IModalStackProvider modalStackProvider, IMainViewModel mainViewModel,
        string name,
        Func<Task<bool>> taskAfterOk)
    {
        return await taskAfterOk().ConfigureAwait(false);
    }
}
