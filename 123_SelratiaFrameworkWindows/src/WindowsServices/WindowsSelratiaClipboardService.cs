/*
 * Reads, writes and clears the Windows Forms clipboard, routing each access through the STA thread
 * service, since clipboard calls need a single-threaded apartment.
 */
using Selratia.Framework.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.Framework.Windows.WindowsServices;

public class WindowsSelratiaClipboardService(
    ILogger<WindowsSelratiaClipboardService> logger,
    IStaThreadService staThreadService) : IColibriClipboardService
{
    private IStaThreadService staThreadService = staThreadService;

    public void WriteToClipboard(string clipboardEntry)
    {
        staThreadService.RunAsStaThread(
            () =>
            {
                // Clearing first leaves only the new text on the clipboard; the write cannot be
                // cancelled and its success result is ignored.
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Clipboard.SetText(
                    clipboardEntry,
                    System.Windows.Forms.TextDataFormat.Text);
            },
            default);
    }

    public string GetTextFromClipboard(CancellationToken cancellationToken)
    {
        // Remains an empty string when the run is cancelled, when it fails, or when the clipboard
        // holds no text.
        string clipboardText = string.Empty;
        staThreadService.RunAsStaThread(
            () =>
            {
                clipboardText = System.Windows.Forms.Clipboard.GetText();
            },
            cancellationToken);
        return clipboardText;
    }

    public void ClearClipboard()
    {
        logger.LogDebug("ClearClipboard");
        // The success flag is only logged, never returned to the caller.
        bool threadEndedSuccessfully = this.staThreadService.RunAsStaThread(
            System.Windows.Forms.Clipboard.Clear,
            default);
        logger.LogDebug(
            "thread Ended Successfully: {ThreadEndedSuccessfully0}",
            threadEndedSuccessfully);
    }
}
