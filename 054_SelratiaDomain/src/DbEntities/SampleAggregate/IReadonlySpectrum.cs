namespace Selratia.Domain.DbEntities.SampleAggregate;

/// <summary>
/// Read-only view of one spectrum of a measurement, as handed out by measurements and export
/// spectra.
/// </summary>
public interface IReadonlySpectrum
{
}
