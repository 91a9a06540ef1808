/*
 * Prints a PDF file through a DevExpress PdfViewer that is not placed on any form, after the user
 * picks settings in the print page setup dialog. Any exception becomes a false result, with the
 * exception's message in the out parameter.
 */
using System;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using DevExpress.XtraPdfViewer;

namespace Selratia.Ui.Forms.Dialogs
{
    public class WinFormsPdfDialog : IPdfDialog
    {
        public bool PrintReport(string filePath, out string message)
        {
            try
            {
                using(PdfViewer previewForm = new PdfViewer())
                {
                    previewForm.LoadDocument(filePath);
                    DevExpress.Pdf.PdfPrinterSettings printSettings = previewForm.ShowPrintPageSetupDialog();

                    // When the setup dialog yields null, nothing prints, but the method still
                    // returns true with an empty message.
                    if(printSettings != null)
                    {
                        previewForm.Print(printSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }

            message = string.Empty;
            return true;
        }
    }
}
