/*
 * Keeps a patch's CMYK-print measurement metadata consistent with its patch type and builds
 * display names from that metadata. CleanupJobMeasurementMetaDataCmykPrint reads the patch type
 * from the PatchModel and sets the metadata's classification. It resets each field the type does
 * not use and copies ink compositions or the tone value from the model where the type needs them.
 * The two display-name methods read the same metadata through PatchModel. They fall back to an
 * empty string when the metadata, or for the specific name a usable measurement id, is missing.
 * All three methods are static and keep no state between calls.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.Main.Models;
using Selratia.Ui.StripChartDefinition.PatchDefinition;
using System;

namespace Selratia.Ui.StripChartDefinition.Main.Services;

public static class PatchService
{
    /// <summary>
    /// Rewrites the metadata fields for the patch's type; the if chain returns on the first match,
    /// so exactly one block runs per call. Fields a block does not assign keep whatever value they
    /// already had. For example, SolidProcessColor keeps Cyan to Black and ManualDensity, and
    /// ToneValueProcessColor also keeps NominalTvi.
    /// </summary>
    public static void CleanupJobMeasurementMetaDataCmykPrint( PatchModel patchModel )
    {
        Check.ArgumentNullCheck( patchModel, nameof(patchModel), nameof(CleanupJobMeasurementMetaDataCmykPrint) );
        JobMeasurementMetaDataCmykPrint jobMeasurementMetaData = patchModel.GetJobMeasurement().GetMetaData<JobMeasurementMetaDataCmykPrint>();
        PatchType patchType = patchModel.PatchType;
        // A missing or Undefined type is tested first and resets the classification, all four ink
        // amounts and every optional value, so no earlier data stays on an unclassified patch.
        if ( patchType is null || patchType == PatchType.Undefined )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Undefined;
            jobMeasurementMetaData.Cyan                 = 0;
            jobMeasurementMetaData.Magenta              = 0;
            jobMeasurementMetaData.Yellow               = 0;
            jobMeasurementMetaData.Black                = 0;
            jobMeasurementMetaData.BreakdownLevel       = null;
            jobMeasurementMetaData.NominalTvi           = null;
            jobMeasurementMetaData.NominalSctv          = null;
            jobMeasurementMetaData.ManualDensity        = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        if ( patchType == PatchType.SolidProcessColor )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Process;
            jobMeasurementMetaData.BreakdownLevel         = null;
            jobMeasurementMetaData.NominalTvi             = null;
            jobMeasurementMetaData.NominalSctv            = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        // Same as the solid process case except that NominalTvi is left as it is.
        if ( patchType == PatchType.ToneValueProcessColor )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Process;
            jobMeasurementMetaData.BreakdownLevel         = null;
            jobMeasurementMetaData.NominalSctv            = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        // Spot colours zero the four process ink amounts and clear ManualDensity;
        // ManualDensityLambdaMax is the only optional value this case leaves untouched.
        if ( patchType == PatchType.SolidSpotColor )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.SpotColor;
            jobMeasurementMetaData.Cyan           = 0;
            jobMeasurementMetaData.Magenta        = 0;
            jobMeasurementMetaData.Yellow         = 0;
            jobMeasurementMetaData.Black          = 0;
            jobMeasurementMetaData.BreakdownLevel = null;
            jobMeasurementMetaData.NominalTvi     = null;
            jobMeasurementMetaData.NominalSctv    = null;
            jobMeasurementMetaData.ManualDensity  = null;
            return;
        }

        // BreakdownLevel takes the model's ToneValue, and NominalSctv and ManualDensityLambdaMax
        // are kept; PatchValidationService later requires this BreakdownLevel to lie strictly
        // between 0 and 100.
        if ( patchType == PatchType.ToneValueSpotColor )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.SpotColor;
            jobMeasurementMetaData.Cyan           = 0;
            jobMeasurementMetaData.Magenta        = 0;
            jobMeasurementMetaData.Yellow         = 0;
            jobMeasurementMetaData.Black          = 0;
            jobMeasurementMetaData.BreakdownLevel = patchModel.ToneValue;
            jobMeasurementMetaData.NominalTvi     = null;
            jobMeasurementMetaData.ManualDensity  = null;
            return;
        }

        // Secondary and tertiary patches copy all four compositions from the model, so the
        // metadata carries the overprint mix, e.g. 100/100/0/0. NominalTvi and ManualDensity are
        // kept.
        if ( patchType == PatchType.Secondary )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Secondary;
            jobMeasurementMetaData.Cyan                 = patchModel.CyanComposition;
            jobMeasurementMetaData.Magenta              = patchModel.MagentaComposition;
            jobMeasurementMetaData.Yellow               = patchModel.YellowComposition;
            jobMeasurementMetaData.Black                = patchModel.BlackComposition;
            jobMeasurementMetaData.BreakdownLevel       = null;
            jobMeasurementMetaData.NominalSctv          = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        if ( patchType == PatchType.Tertiary )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Tertiary;
            jobMeasurementMetaData.Cyan                 = patchModel.CyanComposition;
            jobMeasurementMetaData.Magenta              = patchModel.MagentaComposition;
            jobMeasurementMetaData.Yellow               = patchModel.YellowComposition;
            jobMeasurementMetaData.Black                = patchModel.BlackComposition;
            jobMeasurementMetaData.BreakdownLevel       = null;
            jobMeasurementMetaData.NominalSctv          = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        // CMY gray balance copies only cyan, magenta and yellow and forces black to 0; the K
        // variant below does the reverse.
        if ( patchType == PatchType.GrayBalanceCmy )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.GrayBalance;
            jobMeasurementMetaData.Cyan                 = patchModel.CyanComposition;
            jobMeasurementMetaData.Magenta              = patchModel.MagentaComposition;
            jobMeasurementMetaData.Yellow               = patchModel.YellowComposition;
            jobMeasurementMetaData.Black                = 0;
            jobMeasurementMetaData.BreakdownLevel       = null;
            jobMeasurementMetaData.NominalTvi           = null;
            jobMeasurementMetaData.NominalSctv          = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        if ( patchType == PatchType.GrayBalanceK )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.GrayBalance;
            jobMeasurementMetaData.Cyan                 = 0;
            jobMeasurementMetaData.Magenta              = 0;
            jobMeasurementMetaData.Yellow               = 0;
            jobMeasurementMetaData.Black                = patchModel.BlackComposition;
            jobMeasurementMetaData.BreakdownLevel       = null;
            jobMeasurementMetaData.NominalTvi           = null;
            jobMeasurementMetaData.NominalSctv          = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        // Substrate clears every field except Classification, as the Undefined case does, but with
        // its own classification.
        if ( patchType == PatchType.Substrate )
        {
            jobMeasurementMetaData.Classification = PrintMeasurementClassification.Substrate;
            jobMeasurementMetaData.Cyan           = 0;
            jobMeasurementMetaData.Magenta        = 0;
            jobMeasurementMetaData.Yellow         = 0;
            jobMeasurementMetaData.Black          = 0;
            jobMeasurementMetaData.BreakdownLevel = null;
            jobMeasurementMetaData.NominalTvi     = null;
            jobMeasurementMetaData.NominalSctv    = null;
            jobMeasurementMetaData.ManualDensity  = null;
            jobMeasurementMetaData.ManualDensityLambdaMax = null;
            return;
        }

        // Any other PatchType value ends here with ArgumentOutOfRangeException before any field
        // has been written.
        throw new ArgumentOutOfRangeException( nameof(patchType), patchType, @"Unknown patchType." );
    }

    /// <summary>
    /// Returns the metadata's GenericDisplayName, or an empty string when the patch has no
    /// CMYK-print metadata. Presence is tested through GetJobMeasurementMetaDataCmykPrint, and the
    /// name is then read through GetJobMeasurement().GetMetaData.
    /// </summary>
    public static string GetGenericDisplayName( PatchModel patchModel )
    {
        Check.ArgumentNullCheck( patchModel, nameof(patchModel), nameof(GetGenericDisplayName) );
        JobMeasurementMetaDataCmykPrint? jobMeasurementMetaData = patchModel.GetJobMeasurementMetaDataCmykPrint();
        if ( jobMeasurementMetaData is not null )
        {
            return patchModel.GetJobMeasurement().GetMetaData<JobMeasurementMetaDataCmykPrint>().GenericDisplayName;
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds the sample-specific name, using the job measurement's Id as the sample number. An
    /// empty string is returned when the metadata is missing, when GetJobMeasurement yields null
    /// (the ?. then makes the id null), or when the id is negative; an id of 0 is accepted.
    /// </summary>
    public static string GetSpecificDisplayName( PatchModel patchModel )
    {
        Check.ArgumentNullCheck( patchModel, nameof(patchModel), nameof(GetSpecificDisplayName) );
        JobMeasurementMetaDataCmykPrint? jobMeasurementMetaData = patchModel.GetJobMeasurementMetaDataCmykPrint();
        int? sampleNumber = patchModel.GetJobMeasurement()?.Id;
        if ( jobMeasurementMetaData is null || !sampleNumber.HasValue || sampleNumber.GetValueOrDefault() < 0 )
        {
            return string.Empty;
        }

        // HasValue was checked above, so ToString yields the digits, e.g. an Id of 7 passes "7" to
        // SpecificDisplayName.
        return jobMeasurementMetaData.SpecificDisplayName( sampleNumber.ToString()! );
    }
}
