/*
 * Over-white spectrum tied to a measurement Oid, optionally paired with one over-black spectrum.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.Cq.Entities.Spectrum;

public class CQOverwhiteSpectrum : CQSpectrum
{
    public Guid MeasurementOid { get; set; }
    public virtual CQOverblackSpectrum? OverblackSpectrum { get; set; }
}
