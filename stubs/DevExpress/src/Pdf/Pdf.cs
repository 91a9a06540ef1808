// Stand-in written for this project for DevExpress (DevExpress.Pdf): the printer settings a PDF is
// printed with.
using System.Drawing.Printing;

namespace DevExpress.Pdf;

/// <summary>The printer and page settings chosen for printing a PDF.</summary>
public class PdfPrinterSettings
{
    public PdfPrinterSettings() : this(new PrinterSettings()) { }

    public PdfPrinterSettings(PrinterSettings settings) { Settings = settings; }

    public PrinterSettings Settings { get; }
}
