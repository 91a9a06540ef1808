namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

/// <summary>
/// The extended readings of a spectro message (gloss, temperatures, humidity), or the marker
/// for none; readers test for ReadOnlySpectroMeasurementDataExtension.
/// </summary>
public interface IReadOnlySpectroMeasurementDataExtension
{
}
