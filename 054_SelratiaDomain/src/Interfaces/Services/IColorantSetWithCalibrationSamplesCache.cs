namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Cache of colorant sets loaded with their calibration samples.
/// </summary>
public interface IColorantSetWithCalibrationSamplesCache : IColorantSetCacheBase
{
}
