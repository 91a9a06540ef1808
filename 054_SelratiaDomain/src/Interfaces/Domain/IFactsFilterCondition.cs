/*
 * Read-only measurement filter made of spectrometer types: geometry, combined filter, aperture,
 * instrument, serial number and bandpass-corrected state. Unlike IFactsCondition, it holds
 * geometry and instrument as typed values rather than strings.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IFactsFilterCondition
    {
        SpecularGeometryType Geometry { get; }
        FilterTypeCombined Filter { get; }
        string Aperture { get; }
        InstrumentType Instrument { get; }
        string InstrumentSerialnumber { get; }
        BandpassCorrectedState BandpassCorrectedState { get; }
    }
}
