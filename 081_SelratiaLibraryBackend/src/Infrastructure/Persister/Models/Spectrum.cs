/*
 * One spectrum with its data held as a text YData value, linked to a SampleSpectrum row and to its
 * measurement conditions.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Spectrum
{
    public Guid SpectrumOid { get; set; }

    public Guid SampleSpectrumOid { get; set; }

    public Guid SpectrumConditionsOid { get; set; }

    public string? YData { get; set; }

    public string? Discriminator { get; set; }

    public virtual SpectrumConditions? SpectrumConditions { get; set; }
}
