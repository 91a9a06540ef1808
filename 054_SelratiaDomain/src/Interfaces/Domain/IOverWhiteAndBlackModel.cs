/*
 * Pairs an over-white measurement with an over-black one, and has a flag that tells whether the
 * over-black one exists.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface IOverWhiteAndBlackModel
    {
        ISingleMeasurementModel OverWhiteModel { get; }
        ISingleMeasurementModel OverBlackModel { get; }
        bool HasOverBlackMeasurement { get; }
    }
}
