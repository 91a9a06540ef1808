/*
 * Join row tying a sample, by SampleOid, to one Spectrum navigation.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class SampleSpectrum
{
    public Guid SampleSpectrumOid { get; set; }

    public Guid SampleOid { get; set; }

    public virtual Spectrum Spectrum { get; set; } = null!;
}
