/*
 * Translates a Windows Forms DialogResult into the matching SpectroMessageBoxHelperDialogResult
 * through a one-to-one switch. Any value outside the ten handled ones throws rather than falling
 * back to a default.
 */
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using System;
using Wfm = System.Windows.Forms;

namespace Selratia.Spectrometer.Windows.OnTheWayOut.Extensions;

/// <summary>
/// Extensions for Wfm.DialogResult and conversion to SpectroMessageBoxHelperDialogResult
/// </summary>
public static class DialogResultExtensions
{
    /// <summary>
    /// Matches by case label, not by numeric value, so the two enums need not share the same
    /// underlying numbers.
    /// </summary>
    public static SpectroMessageBoxHelperDialogResult ToSpectroMessageBoxHelperResult(this Wfm.DialogResult dialogResult)
    {
        switch (dialogResult)
        {
            case Wfm.DialogResult.None:
                return SpectroMessageBoxHelperDialogResult.None;

            case Wfm.DialogResult.OK:
                return SpectroMessageBoxHelperDialogResult.Ok;

            case Wfm.DialogResult.Cancel:
                return SpectroMessageBoxHelperDialogResult.Cancel;

            case Wfm.DialogResult.Abort:
                return SpectroMessageBoxHelperDialogResult.Abort;

            case Wfm.DialogResult.Retry:
                return SpectroMessageBoxHelperDialogResult.Retry;

            case Wfm.DialogResult.Ignore:
                return SpectroMessageBoxHelperDialogResult.Ignore;

            case Wfm.DialogResult.Yes:
                return SpectroMessageBoxHelperDialogResult.Yes;

            case Wfm.DialogResult.No:
                return SpectroMessageBoxHelperDialogResult.No;

            // TryAgain (10) and Continue (11) are named only in newer Windows Forms than net48's.
            case (Wfm.DialogResult)10:
                return SpectroMessageBoxHelperDialogResult.TryAgain;

            case (Wfm.DialogResult)11:
                return SpectroMessageBoxHelperDialogResult.Continue;

            default:
                // An unhandled value, such as a cast (DialogResult)42, raises
                // ArgumentOutOfRangeException carrying that value.
                throw new ArgumentOutOfRangeException(nameof(dialogResult), dialogResult, null);
        }
    }
}
