/*
 * Measurement conditions such as geometry, specular setting, instrument, aperture and mode,
 * referenced by the spectra in Spectrums and by OpticalData rows.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class SpectrumConditions
{
    public Guid SpectrumConditionsOid { get; set; }

    public string? Geometry { get; set; }

    public string? Specular { get; set; }

    public string? InstrumentType { get; set; }

    public string? InstrumentSerialNumber { get; set; }

    public string? Aperture { get; set; }

    public string? Mode { get; set; }

    public int? CutOff { get; set; }

    public int? BandpassCorrectedState { get; set; }
    public virtual ICollection<Spectrum> Spectrums { get; set; }
}
