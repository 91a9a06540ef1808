namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Cache of colorant sets loaded without their calibration samples.
/// </summary>
public interface IColorantSetWithoutCalibrationSamplesCache : IColorantSetCacheBase
{
}
