namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the Scientific Engine format.
/// </summary>
public enum ScientificEngineFormat
{
    /// <summary>
    /// The Format16 specifies the format of 16 channel reflectance spectra.
    /// The Multiflux library contains spectra measured with this format.
    /// </summary>
    Format16 = 16,

    /// <summary>
    /// The Multiflux RTE library contains data measured with this format.
    /// </summary>
    Format31 = 31,

    /// <summary>
    /// The Format36 is a fixed wavelength format where the wavelengths are fixed to 380-730nm in 10 channels of 10nm half bandwidth gaussian bands.
    /// </summary>
    Format36 = 36,
}
