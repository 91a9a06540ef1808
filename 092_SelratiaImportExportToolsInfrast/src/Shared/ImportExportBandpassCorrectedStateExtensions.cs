/*
 * Maps the bandpass-correction state between the spectrometer enum and the import/export DTO enum,
 * in both directions. In each direction null maps to NotCorrected. Any value outside the three
 * named members throws ArgumentOutOfRangeException, so a member added to either enum throws until
 * an arm is added here.
 */
using System;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.ImportExportTools.Infrastructure.Shared;

public static class ImportExportBandpassCorrectedStateExtensions
{
    /// <summary>
    /// Round-tripping through both methods returns the same value for each named member, but null
    /// comes back as NotCorrected.
    /// </summary>
    public static ImportExportBandpassCorrectedState ConvertToImportExport(this BandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null or BandpassCorrectedState.NotCorrected => ImportExportBandpassCorrectedState.NotCorrected,
            BandpassCorrectedState.Corrected => ImportExportBandpassCorrectedState.Corrected,
            BandpassCorrectedState.Unknown => ImportExportBandpassCorrectedState.Unknown,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }

    public static BandpassCorrectedState ConvertToSpectrometer(this ImportExportBandpassCorrectedState? bandpassCorrectedState)
    {
        return bandpassCorrectedState switch
        {
            null or ImportExportBandpassCorrectedState.NotCorrected => BandpassCorrectedState.NotCorrected,
            ImportExportBandpassCorrectedState.Corrected => BandpassCorrectedState.Corrected,
            ImportExportBandpassCorrectedState.Unknown => BandpassCorrectedState.Unknown,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
        };
    }
}
