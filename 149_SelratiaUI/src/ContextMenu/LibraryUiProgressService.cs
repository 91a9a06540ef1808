/*
 * Creates a progress sink that mirrors reported progress into a toast, or a silent sink when no
 * toast provider is given.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.ContextMenu;

public static class LibraryUiProgressService
{
    public static async Task<IProgress<ProgressInformation>> CreateProgressAsync(IToastProvider toastProvider)
    {
        if (toastProvider is null)
        {
            // With no provider, the returned Progress has no handler, so every report is dropped.
            return new Progress<ProgressInformation>(); // Show no toast
        }

        var toastrOid = await toastProvider.CreateToastrAsync(LiteralsResx.Started, LiteralsResx.INFORMATION,
            Domain.Constants.ToastModel.ToastrTypeEnum.Information, Domain.Constants.ToastModel.ToastrMessageTypeEnum.Else,
            10, 0, () => { });
        // Each report passes its log entry, maximum and current progress to the toast created
        // above. The handler waits for that update to finish.
        return new Progress<ProgressInformation>(progressInformation =>
        {
            Task.Run(() =>
                toastProvider.UpdateToastrProgressAsync(toastrOid, progressInformation.LogEntry,
                    progressInformation.ProgressMaximum, progressInformation.CurrentProgress)).Wait();
        });
    }
}
