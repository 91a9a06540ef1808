/*
 * Decides whether a patch's ink definition fits its patch type. IsInkDefinitionValid branches on
 * PatchType. Depending on the type, it checks the ink colour, the CMYK-print metadata read from
 * the PatchModel, or the model's ink compositions against fixed percentage ranges in the private
 * helpers. Process tone patches go to a helper that picks the composition matching the selected
 * ink. The class is static and keeps no state.
 */
using System;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.Main.Models;
using Selratia.Ui.StripChartDefinition.PatchDefinition;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;

namespace Selratia.Ui.StripChartDefinition.Main.Services;

public static class PatchValidationService
{
    #region Public Methods

    /// <summary>
    /// Types are checked in order and the first match returns. Undefined is always valid, and the
    /// final line returns true for every type without its own branch, including Substrate, so
    /// GrayBalanceK is the only type that line actually tests.
    /// </summary>
    public static bool IsInkDefinitionValid( PatchModel patchModel )
    {
        Check.ArgumentNullCheck( patchModel, nameof(patchModel), nameof(IsInkDefinitionValid) );
        if ( patchModel.PatchType == PatchType.Undefined )
        {
            return true;
        }

        if ( patchModel.PatchType == PatchType.SolidProcessColor )
        {
            // A solid process patch needs an ink colour and metadata that reports full tone; the !
            // expects metadata to exist for this type.
            return patchModel.InkColor is not null && patchModel.GetJobMeasurementMetaDataCmykPrint()!.IsFullTone();
        }

        if ( patchModel.PatchType == PatchType.ToneValueProcessColor )
        {
            return IsToneValueProcessColorValid( patchModel );
        }

        if ( patchModel.PatchType == PatchType.SolidSpotColor )
        {
            return patchModel.GetJobMeasurementMetaDataCmykPrint()!.IsFullToneSpotColor();
        }

        if ( patchModel.PatchType == PatchType.ToneValueSpotColor )
        {
            // Tone spot patches are judged on BreakdownLevel, which PatchService fills from the
            // model's ToneValue; null is invalid, and 0 or 100 fall outside the open range.
            double? toneValue = patchModel.GetJobMeasurementMetaDataCmykPrint()!.BreakdownLevel;
            return toneValue.HasValue && IsToneValueInRange( toneValue.Value );
        }

        if ( patchModel.PatchType == PatchType.Secondary )
        {
            // Needs exactly two inks, and each of the four compositions within 0 to 100 inclusive,
            // so a composition of 100.5 fails.
            return patchModel.GetJobMeasurementMetaDataCmykPrint().NumberOfInks() == 2 && IsInRange( patchModel );
        }

        if ( patchModel.PatchType == PatchType.Tertiary )
        {
            return patchModel.GetJobMeasurementMetaDataCmykPrint().NumberOfInks() == 3 && IsInRange( patchModel );
        }

        if ( patchModel.PatchType == PatchType.GrayBalanceCmy )
        {
            // Each CMY amount must lie in 0.1 to 99.9, so an exact 0 or 100 is rejected, unlike in
            // the overprint range.
            return IsCompositionInRangeForGrayBalance( patchModel.CyanComposition ) && IsCompositionInRangeForGrayBalance( patchModel.MagentaComposition ) && IsCompositionInRangeForGrayBalance( patchModel.YellowComposition );
        }

        return patchModel.PatchType != PatchType.GrayBalanceK || IsCompositionInRangeForGrayBalance( patchModel.BlackComposition );
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Checks only the composition of the selected ink, e.g. Cyan with CyanComposition 50 is valid
    /// but 0 or 100 is not. No ink colour returns false, and an ink other than the four process
    /// inks throws.
    /// </summary>
    private static bool IsToneValueProcessColorValid( IPatchModel patchModel )
    {
        if ( patchModel.InkColor == null )
        {
            return false;
        }

        if ( InkColor.Cyan == patchModel.InkColor )
        {
            return IsToneValueInRange( patchModel.CyanComposition );
        }

        if ( InkColor.Magenta == patchModel.InkColor )
        {
            return IsToneValueInRange( patchModel.MagentaComposition );
        }

        if ( InkColor.Yellow == patchModel.InkColor )
        {
            return IsToneValueInRange( patchModel.YellowComposition );
        }

        if ( InkColor.Black == patchModel.InkColor )
        {
            return IsToneValueInRange( patchModel.BlackComposition );
        }

        throw new ArgumentOutOfRangeException( nameof(InkColor), patchModel.InkColor, null );
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Open interval 0 &lt; value &lt; 100: 0.5 passes, 0 and 100 fail.
    /// </summary>
    private static bool IsToneValueInRange( double toneValue )
    {
        return toneValue > 0 && toneValue < 100;
    }

    private static bool IsInRange( IPatchModel patchModel )
    {
        return IsCompositionInRangeForOverprint( patchModel.CyanComposition ) && IsCompositionInRangeForOverprint( patchModel.MagentaComposition ) && IsCompositionInRangeForOverprint( patchModel.YellowComposition ) && IsCompositionInRangeForOverprint( patchModel.BlackComposition );
    }

    private static bool IsCompositionInRangeForGrayBalance( double composition )
    {
        return composition >= 0.1d && composition <= 99.9d;
    }

    /// <summary>
    /// Closed interval: 0 and 100 are both allowed.
    /// </summary>
    private static bool IsCompositionInRangeForOverprint( double composition )
    {
        return composition >= 0 && composition <= 100;
    }

    #endregion
}
