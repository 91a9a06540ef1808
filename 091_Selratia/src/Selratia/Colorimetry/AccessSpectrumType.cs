namespace Selratia.Colorimetry;

/// <summary>
/// Sequence of a spectrum within its sample (the Sample_Spectrum row's Sequence).
/// </summary>
public enum AccessSpectrumType
{
    // The sample's main spectrum is sequence 1, as CVizSampleBO numbers it.
    Sample = 1,
}
