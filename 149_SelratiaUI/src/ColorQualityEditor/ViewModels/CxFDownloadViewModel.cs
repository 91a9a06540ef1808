/*
 * Offers a CxF3 document for download from a modal dialog. Initialize stores the document and the
 * dialog's close callback, and it raises a change notification so the download option shows once a
 * document is present. OnCxF3Download writes the stored document to an in-memory stream, names it
 * after the current UTC time, closes the dialog and returns the name and stream as a file result.
 * On failure it shows a toast, logs the exception and rethrows it to the caller.
 */
using System;
using System.Globalization;
using System.IO;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Services;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core.Files;

namespace Selratia.Ui.ColorQualityEditor.ViewModels;

/// <summary>
/// Displays a cxf file to be downloaded.
/// </summary>
public class CxFDownloadViewModel : ColibriViewModel, IModalDialogViewModel
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ICxF3StreamWriter cxF3StreamWriter;
    /// <summary>
    /// Close callback for the hosting modal, supplied by Initialize; it stays null until then, so
    /// the invocation below is null-guarded.
    /// </summary>
    private System.Func<bool> modalDialogCloseAction;
    /// <summary>
    /// Document to export; null until Initialize runs, and ShowCxf3Download reports whether one is
    /// set.
    /// </summary>
    private global::Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.CxF cxf3;

    public CxFDownloadViewModel(IColibriLoggerSingleton logger, 
        ICxF3StreamWriter cxF3StreamWriter)
    {
        this.logger = logger;
        this.cxF3StreamWriter = cxF3StreamWriter;
        modalDialogCloseAction = null;
        cxf3 = null;
    }

    public bool ModalModeActive => true;

    /// <summary>
    /// Must run before OnCxF3Download, since both the document and the close callback come only
    /// from here.
    /// </summary>
    public void Initialize(global::Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.CxF aCxf3, System.Func<bool> aModalDialogCloseAction)
    {
        cxf3 = aCxf3;
        modalDialogCloseAction = aModalDialogCloseAction;
        OnPropertyChanged(nameof(ShowCxf3Download));
    }
    
    /// <summary>
    /// Recomputed on every read, so the notification raised in Initialize is what makes bindings
    /// see the new value.
    /// </summary>
    public bool ShowCxf3Download => cxf3 != null;

    public FileLoadResult OnCxF3Download()
    {
        try
        {
            var exportDateAndTime = DateTime.UtcNow;
            // The name uses the pattern year-month-day, underscore, hour and minute (the hour in
            // 12-hour form), plus the .cxf extension, and carries no seconds, so two exports in
            // the same minute get the same name.
            var fileName = exportDateAndTime.ToString("yyyy-MM-dd_hhmm", CultureInfo.InvariantCulture) + ".cxf";

            var stream = new System.IO.MemoryStream();
            cxF3StreamWriter.WriteToStream(stream, cxf3);
            
            // The dialog closes only after the write succeeded; if the writer throws, control
            // jumps to the catch and the dialog stays open.
            modalDialogCloseAction?.Invoke();
            return new FileLoadResult(fileName, stream);
        }
        catch (Exception e)
        {
            CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorQuality.DisplayName, ToastrTypeEnum.Success, ToastrMessageTypeEnum.SERVERERROR, e);
            logger.Error("Error in OnCxF3Download", e);
            // Rethrowing keeps the original stack, so the caller still sees the failure after the
            // toast and log entry.
            throw;
        }
    }
}
