/*
 * One measurement message that bundles its condition, its data and its extended data, all
 * read-only.
 */
namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public interface IReadOnlySpectroMessage
{
    IReadOnlySpectroCondition Condition { get; }

    IReadOnlySpectroData Data { get; }

    IReadOnlySpectroMeasurementDataExtension ExtendedData { get; }
}
