namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the bandpass correction state of measured spectra.
/// </summary>
public enum BandpassCorrectionStatus
{
#pragma warning disable CS1591
    /// <summary>
    /// Implicit values start at 0; inserting or reordering members renumbers the rest.
    /// </summary>
    BandpassCorrected,
    NotBandpassCorrected,
#pragma warning restore CS1591
}
