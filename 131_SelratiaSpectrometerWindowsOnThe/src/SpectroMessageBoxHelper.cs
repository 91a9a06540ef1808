using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Windows.OnTheWayOut.Extensions;
using DevExpress.XtraEditors;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Selratia.Spectrometer.Windows.OnTheWayOut;

/// <summary>
/// Shows dialogs on the UI thread, logging each message before the dialog opens; calls from other
/// threads are marshalled through the parent form's Invoke.
/// </summary>
public class SpectroMessageBoxHelper : ISpectroMessageBoxHelper
{
    private delegate void ErrorMessageDelegate(string errorText, string caption);

    private delegate void InfoMessageDelegate(string infoText, string caption);

    private delegate SpectroMessageBoxHelperDialogResult OkCancelQuestionMessageDelegate(string questionText, string caption);

    private delegate void WarningMessageDelegate(string warningText, string caption);

    private delegate SpectroMessageBoxHelperDialogResult YesNoQuestionMessageDelegate(string questionText, string caption);

    private ISpectrometerLogger _loggerService;

    public SpectroMessageBoxHelper(ISpectrometerLogger logger)
    {
        _loggerService = logger;
    }

    /// <summary>
    /// Picks the open form with the largest Top coordinate as dialog owner, or null when no form is
    /// open; a null owner means the dialog is shown unowned on the calling thread.
    /// </summary>
    private static Form GetParent()
    {
        return (from f in Application.OpenForms.Cast<Form>()
                where f != null
                orderby f.Top descending
                select f).FirstOrDefault();
    }

    /// <summary>
    /// Displays an error message
    /// </summary>
    /// <param name="errorText">error message to be displayed</param>
    /// <param name="caption">caption to be displayed</param>
    public void ErrorWithCaption(string errorText, string caption)
    {
        Form parent = GetParent();
        // With no open form there is nothing to marshal through, so a worker thread shows the
        // dialog directly on itself.
        if ((parent != null) && parent.InvokeRequired)
        {
            _loggerService.LogDebug("ErrorMessage not main thread -> Invoke()");
            // Invoke blocks until the dialog is closed, and the re-entered call takes the else
            // branch on the UI thread, so logging happens there.
            parent.Invoke(new ErrorMessageDelegate(ErrorWithCaption), new object[] { errorText, caption });
        }
        else
        {
            // Logged before Show because Show blocks until the user dismisses the dialog.
            _loggerService.LogInformation("ErrorMessage: '{0}'", errorText); // feedback in log before showing it 
            XtraMessageBox.Show(parent, errorText, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Displays a warning message
    /// </summary>
    /// <param name="warningText">warning message to be displayed</param>
    /// <param name="caption">caption to be displayed</param>
    public void WarningWithCaption(string warningText, string caption)
    {
        Form parent = GetParent();
        if ((parent != null) && parent.InvokeRequired)
        {
            _loggerService.LogDebug("WarningMessage not main thread -> Invoke()");
            parent.Invoke(new WarningMessageDelegate(WarningWithCaption), new object[] { warningText, caption });
        }
        else
        {
            _loggerService.LogInformation("WarningMessage: '{0}'", warningText); // feedback in log before showing it 
            XtraMessageBox.Show(parent, warningText, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Displays an information message
    /// </summary>
    /// <param name="infoText">information message to be displayed</param>
    /// <param name="caption">caption to be displayed</param>
    public void InformationWithCaption(string infoText, string caption)
    {
        Form parent = GetParent();
        if ((parent != null) && parent.InvokeRequired)
        {
            _loggerService.LogDebug("InfoMessage not main thread -> Invoke()");
            // The text is already converted here and converted again on the UI thread; a second
            // pass finds no literal "\n" left unless one was built from the replacement itself.
            parent.Invoke(new InfoMessageDelegate(InformationWithCaption), new object[] { ReplaceNewLines(infoText), caption });
        }
        else
        {
            _loggerService.LogInformation("InfoMessage: '{0}'", infoText); // feedback in log before showing it 
            XtraMessageBox.Show(parent, ReplaceNewLines(infoText), caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Displays a Ok Cancel question
    /// </summary>
    /// <param name="questionText">question to be displayed</param>
    /// <param name="caption">caption to be displayed</param>
    /// <returns></returns>
    public SpectroMessageBoxHelperDialogResult OkCancelQuestionWithCaption(string questionText, string caption)
    {
        SpectroMessageBoxHelperDialogResult result;

        Form parent = GetParent();
        if ((parent != null) && parent.InvokeRequired)
        {
            _loggerService.LogDebug("OkCancelQuestionMessage not main thread -> Invoke()");
            // Invoke returns object, so the boxed enum from the UI-thread call is cast back.
            result = (SpectroMessageBoxHelperDialogResult)parent.Invoke(new OkCancelQuestionMessageDelegate(OkCancelQuestionWithCaption), new object[] { ReplaceNewLines(questionText), caption });
        }
        else
        {
            _loggerService.LogInformation("OkCancelQuestionMessage: '{0}'", questionText); // feedback in log before showing it 
            // Cancel is the answer when the user closes the dialog with Escape or the close
            // button.
            result = XtraMessageBox.Show(parent, ReplaceNewLines(questionText), caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1).ToSpectroMessageBoxHelperResult();
        }

        return result;
    }

    /// <summary>
    /// Displays a Yes No question
    /// </summary>
    /// <param name="questionText">question to be displayed</param>
    /// <param name="caption">caption to be displayed</param>
    /// <returns></returns>
    public SpectroMessageBoxHelperDialogResult YesNoQuestionWithCaption(string questionText, string caption)
    {
        SpectroMessageBoxHelperDialogResult result;

        Form parent = GetParent();
        if ((parent != null) && parent.InvokeRequired)
        {
            _loggerService.LogDebug("YesNoQuestionWithCaption not main thread -> Invoke()");
            result = (SpectroMessageBoxHelperDialogResult)parent.Invoke(new YesNoQuestionMessageDelegate(YesNoQuestionWithCaption), new object[] { ReplaceNewLines(questionText), caption });
        }
        else
        {
            // The log label reads OkCancel although this dialog asks Yes/No; searches of the log
            // should allow for that.
            _loggerService.LogInformation("OkCancelQuestionMessage: '{0}'", questionText); // feedback in log before showing it 
            result = XtraMessageBox.Show(parent, ReplaceNewLines(questionText), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1).ToSpectroMessageBoxHelperResult();
        }

        return result;
    }

    /// <summary>
    /// Replaces the two-character sequence backslash-n, not a real newline, e.g. "a\nb" typed in a
    /// resource becomes two lines; a null text throws NullReferenceException.
    /// </summary>
    private string ReplaceNewLines(string text)
    {
        return text.Replace(@"\n", Environment.NewLine);
    }
}
