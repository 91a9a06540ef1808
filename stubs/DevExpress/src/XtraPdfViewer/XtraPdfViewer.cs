// Stand-in written for this project for DevExpress (DevExpress.XtraPdfViewer): a PDF viewer that
// loads a document and prints it through the system's printing; it does not draw the pages.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.XtraPdfViewer;

/// <summary>Holds a PDF document and hands it to the system to print.</summary>
public class PdfViewer : Control
{
    public string DocumentFilePath { get; private set; }

    public void LoadDocument(string path)
    {
        if (!File.Exists(path)) throw new FileNotFoundException("The PDF document was not found.", path);
        DocumentFilePath = path;
    }

    public void CloseDocument() => DocumentFilePath = null;

    /// <summary>Asks for the printer; null when the user cancels.</summary>
    public PdfPrinterSettings ShowPrintPageSetupDialog()
    {
        using var dialog = new PrintDialog { UseEXDialog = true, PrinterSettings = new System.Drawing.Printing.PrinterSettings() };
        return dialog.ShowDialog(FindForm()) == DialogResult.OK ? new PdfPrinterSettings(dialog.PrinterSettings) : null;
    }

    /// <summary>Sends the document to the chosen printer (lp on Unix, the shell's print verb elsewhere).</summary>
    public void Print(PdfPrinterSettings settings)
    {
        if (DocumentFilePath == null) throw new InvalidOperationException("No document is loaded.");
        var printer = settings?.Settings?.PrinterName;
        var copies = Math.Max((short)1, settings?.Settings?.Copies ?? 1);
        ProcessStartInfo start = Environment.OSVersion.Platform == PlatformID.Unix
            ? new ProcessStartInfo("lp", (string.IsNullOrEmpty(printer) ? string.Empty : "-d \"" + printer + "\" ") + "-n " + copies + " \"" + DocumentFilePath + "\"") { UseShellExecute = false }
            : new ProcessStartInfo(DocumentFilePath) { Verb = "print", UseShellExecute = true };
        using var p = Process.Start(start);
        p?.WaitForExit();
    }
}
