/*
 * Moves text between the app and the clipboard through modal dialogs built on a PasteViewModel.
 * SetStringAsync shows a dialog only when the clipboard holds no text; on OK it writes the
 * dialog's string to the clipboard and runs the caller's callback. GetStringAsync shows the
 * current clipboard text in a dialog, runs the callback on OK and then empties the clipboard. Both
 * return whether a dialog was pushed or the shortcut was taken, not how the user answered.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Modal;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.ContextMenu;

public class WebSelratiaUiClipboardService : IColibriUiClipboardService
{
    private readonly IClipboardHelper clipboardHelper;

    private readonly IColibriLoggerSingleton log;


    public WebSelratiaUiClipboardService(IClipboardHelper clipboardHelper, IColibriLoggerSingleton log)
    {
        this.clipboardHelper = clipboardHelper;
        this.log = log;
    }

    public async Task<bool> SetStringAsync(IModalStackProvider modalStackProvider,
        IMainViewModel mainViewModel, string name, Func<Task<bool>> taskAfterOk)
    {
        // Text already on the clipboard skips the dialog: the callback runs right away, its result
        // is ignored and true is returned.
        if (!string.IsNullOrWhiteSpace(clipboardHelper.GetTextFromClipboard()))
        {
            await taskAfterOk().ConfigureAwait(false);
            return true;
        }

        // A dialog needs a modal stack; without one the call logs an error and reports false.
        if (modalStackProvider == null)
        {
            log.Error("Root of given dataViewModel is not an IModalStackProvider. Cannot show Modal-ViewModel!");
            return false;
        }

        // InitForPaste prepares the dialog with the name only; the text to write is read from
        // CopyPasteString when OK is pressed.
        PasteViewModel pasteViewModel = new PasteViewModel(clipboardHelper, log);
        pasteViewModel.InitForPaste(name);

        // True means the dialog was pushed, not that OK succeeded; the cancel handler simply
        // returns true.
        return modalStackProvider.ModalStackViewModel.PushModalDialog(Localization.Abstractions.LiteralsResx.DoPaste,
            viewModel: pasteViewModel, Localization.Abstractions.LiteralsResx.OK,
            Localization.Abstractions.LiteralsResx.CANCEL, async () =>
            {
                try
                {
                    // The clipboard is written before the callback runs, so the callback sees the
                    // new text.
                    clipboardHelper.WriteToClipboard(pasteViewModel.CopyPasteString);
                    await taskAfterOk().ConfigureAwait(false);
                    return true;
                }
                catch (Exception exception)
                {
                    log.Error(exception);

                    // The error is only shown to the user when the main view model is a
                    // ColibriViewModel; otherwise it is logged and nothing more.
                    if (mainViewModel is ColibriViewModel selratiaViewModel)
                    {
                        selratiaViewModel.ShowErrorAndLogDetails(log, exception,
                            Domain.Constants.ColibriModule.ColibriModuleEnum.DataBrowser, nameof(SetStringAsync));
                    }

                    return false;
                }
            }, () => true, Modal.Models.ModalDialogSize.Small) != null;
    }

    public async Task<bool> GetStringAsync(IModalStackProvider modalStackProvider, IMainViewModel mainViewModel,
        string name, Func<Task<bool>> taskAfterOk)
    {
        if (modalStackProvider == null)
        {
            log.Error("Root of given dataViewModel is not an IModalStackProvider. Cannot show Modal-ViewModel!");
            return await Task.FromResult(false);
        }

        PasteViewModel pasteViewModel = new PasteViewModel(clipboardHelper, log);
        // The clipboard text is read once, before the dialog opens, and handed to the dialog
        // through InitForCopy.
        string value = clipboardHelper.GetTextFromClipboard();

        pasteViewModel.InitForCopy(name, value);

        return modalStackProvider.ModalStackViewModel.PushModalDialog(Localization.Abstractions.LiteralsResx.DoPaste,
            viewModel: pasteViewModel, Localization.Abstractions.LiteralsResx.OK,
            Localization.Abstractions.LiteralsResx.CANCEL, async () =>
            {
                try
                {
                    await taskAfterOk().ConfigureAwait(false);
                    // The clipboard is emptied only after the callback completes; if the callback
                    // throws, the clipboard keeps its text.
                    clipboardHelper.WriteToClipboard("");
                    return true;
                }
                catch (Exception exception)
                {
                    log.Error(exception);

                    if (mainViewModel is ColibriViewModel selratiaViewModel)
                    {
                        selratiaViewModel.ShowErrorAndLogDetails(log, exception,
                            Domain.Constants.ColibriModule.ColibriModuleEnum.DataBrowser, nameof(GetStringAsync));
                    }

                    return false;
                }
            }, () => true, Modal.Models.ModalDialogSize.Small) != null;
    }
}
