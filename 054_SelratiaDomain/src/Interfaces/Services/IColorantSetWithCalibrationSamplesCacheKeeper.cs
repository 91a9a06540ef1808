namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IColorantSetWithCalibrationSamplesCache.
/// </summary>
public interface IColorantSetWithCalibrationSamplesCacheKeeper : IColorantSetCacheKeeperBase
{
}
