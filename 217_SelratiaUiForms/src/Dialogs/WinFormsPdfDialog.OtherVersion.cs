/*
 * Shows a PDF in a modal PdfPreviewForm whose caption is the given title, and blocks until the
 * form is closed.
 */
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Forms.Dialogs;

public class WinFormsPdfDialog : IPdfDialog
{
    public void ShowDialog(string dialogTitle, string pdf)
    {
        var dialog = new PdfPreviewForm() { Text = dialogTitle };
        dialog.SetPdf(pdf);
        dialog.ShowDialog();
    }
}
