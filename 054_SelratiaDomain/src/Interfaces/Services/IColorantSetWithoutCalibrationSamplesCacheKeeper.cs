namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IColorantSetWithoutCalibrationSamplesCache.
/// </summary>
public interface IColorantSetWithoutCalibrationSamplesCacheKeeper : IColorantSetCacheKeeperBase
{
}
