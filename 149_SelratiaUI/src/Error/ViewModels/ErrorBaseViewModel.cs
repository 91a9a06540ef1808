/*
 * Holds the message, request and hidden details text for an error, and copies the details to the
 * clipboard on command. Details is private and can only be set through SetErrorDetails.
 * CopyDetailsToClipboard strips tag-like markup before writing. It then shows a finished message,
 * or it logs the exception and shows an error message.
 */
using System.Text.RegularExpressions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Error.ViewModels;

public class ErrorBaseViewModel : RamphastosViewModel
{
    private readonly IColibriLogger logger;
    private readonly IColibriClipboardService colibriClipboardService;
    private string message;
    private string request;
    private RamphastosVoidCommand copyDetailsToClipboardCommand = default!;

    public ErrorBaseViewModel(IColibriClipboardService colibriClipboardService, IColibriLogger logger)
    {
        this.colibriClipboardService = colibriClipboardService;
        this.logger = logger;
        WatchPropertyChanges = false;
        Message = "";
        Request = "";
        Details = "";
    }

    public string Message
    {
        get => message;
        set => SetValue(ref message, value);
    }

    public string Request
    {
        get => request;
        set => SetValue(ref request, value);
    }

    private string Details { get; set; }

    public void SetErrorDetails(string errorDetails)
    {
        Details = errorDetails;
    }

    /// <summary>
    /// The command is created on its first read and reused after that, because the ??= assignment
    /// stores it in the backing field.
    /// </summary>
    public RamphastosVoidCommand CopyDetailsToClipboardCommand =>
        copyDetailsToClipboardCommand ??= CreateCommand(ref copyDetailsToClipboardCommand, () => { CopyDetailsToClipboard(); }, nameof(CopyDetailsToClipboardCommand));

    public void CopyDetailsToClipboard()
    {
        try
        {
            // The lazy pattern matches each '<' to its nearest '>'. For example, "<b>Fail</b> at
            // x" becomes "Fail at x", and the text between separate tags is not removed.
            string text = Regex.Replace(Details, "<.*?>", String.Empty);
            colibriClipboardService.WriteToClipboard(text);
            RamphastosMessageBox.Show(LiteralsResx.Finished);
        }
        catch (Exception e)
        {
            logger.Error("Error in CopyDetailsToClipboard.", e);
            RamphastosMessageBox.Show(LiteralsResx.ERROR);
        }
    }
}
