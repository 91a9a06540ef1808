using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

/// <summary>
/// Helper class to show and write MessageBox
/// </summary>
public interface ISpectroMessageBoxHelper
{
    /// <summary>
    ///     Displays error message.
    /// 
    ///     This function can only be used when in user mode.
    /// </summary>
    /// <param name="errorText">Error message.</param>
    /// <param name="caption">Message caption.</param>
    void ErrorWithCaption(string errorText, string caption);

    /// <summary>
    ///     Displays warning message.
    /// 
    ///     This function can only be used when in user mode.
    /// </summary>
    /// <param name="warningText">Warning message.</param>
    /// <param name="caption">Message caption.</param>
    void WarningWithCaption(string warningText, string caption);

    /// <summary>
    ///     Displays information message.
    /// 
    ///     This function can only be used when in user mode.
    /// </summary>
    /// <param name="infoText">Information message.</param>
    /// <param name="caption">Message caption.</param>
    void InformationWithCaption(string infoText, string caption);

    /// <summary>
    ///     Displays an OK/Cancel question message.
    /// 
    ///     This function can only be used when in user mode.
    /// </summary>
    /// <param name="questionText">Question.</param>
    /// <param name="caption">Message caption.</param>
    SpectroMessageBoxHelperDialogResult OkCancelQuestionWithCaption(string questionText, string caption);

    /// <summary>
    ///     Displays an Yes/No question message.
    /// 
    ///     This function can only be used when in user mode.
    /// </summary>
    /// <param name="questionText">Question.</param>
    /// <param name="caption">Message caption.</param>
    SpectroMessageBoxHelperDialogResult YesNoQuestionWithCaption(string questionText, string caption);
}
