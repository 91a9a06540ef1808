/*
 * Two abstract bases for a message's extended data. The first leaves gloss, surface and ambient
 * temperature, and humidity for subclasses to supply. The second declares no members of its own.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2.Ext;

public abstract class ReadOnlySpectroMeasurementDataExtension : IReadOnlySpectroMeasurementDataExtension
{
    public abstract double? GlossMeasurement { get; }

    public abstract Temperature SurfaceTemperature { get; }

    public abstract Temperature AmbientTemperature { get; }

    public abstract double? Humidity { get; }
}

public abstract class ReadOnlySpectroMeasurementDataExtensionNone : IReadOnlySpectroMeasurementDataExtension
{
}
