/*
 * Spectrum sequence numbers, with the whole type marked obsolete.
 */
namespace Selratia.Domain.Constants;

[Obsolete("TODO don't use old Sample_Spectrum (Sequence, MeasurementID, Spectrum_OID) for OverBlack COL-3767")]
public enum SPECTRUM_SEQUENCE
{
    [Obsolete("TODO don't use old Sample_Spectrum (Sequence, MeasurementID, Spectrum_OID) for OverBlack COL-3767")]
    SPECTRUM_OVER_WHITE = 1,
    [Obsolete("TODO don't use old Sample_Spectrum (Sequence, MeasurementID, Spectrum_OID) for OverBlack COL-3767")]
    SPECTRUM_OVER_BLACK = 2,
    /// <summary>
    /// SAMPLE shares value 1 with SPECTRUM_OVER_WHITE, so the two compare equal and ToString of 1
    /// may give either name.
    /// </summary>
    SAMPLE = 1, // The measurement's own spectra, over white
}
