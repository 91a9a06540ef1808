/*
 * Read-only setup attached to a measurement message: geometry, an optional cutoff, instrument id
 * and serial number, aperture, and bandpass correction state.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public interface IReadOnlySpectroCondition
{
    SpecularGeometryType SpecularGeometry{ get; }
    int? Cutoff { get; }
    string InstrumentId { get; }
    string SerialNumber { get; }
    string Aperture { get; }
    SpectroBandpassCorrectedState BandpassCorrected { get; }
}
