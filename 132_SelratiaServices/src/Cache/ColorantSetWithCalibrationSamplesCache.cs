/*
 * Colorant set cache variant that keeps calibration samples in the loaded sets and is bound to its
 * own storage type.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColorantSetWithCalibrationSamplesCache : ColorantSetCacheBase, IColorantSetWithCalibrationSamplesCache
{
    public ColorantSetWithCalibrationSamplesCache(
        IColibriLoggerSingleton loggerSingleton,
        IColorantSetRepository colorantSetRepository,
        IStatusRepository statusRepository,
        IColorantSetWithCalibrationSamplesCacheKeeper colorantSetWithCalibrationSamplesCacheKeeper)
        : base(loggerSingleton, colorantSetWithCalibrationSamplesCacheKeeper, colorantSetRepository, statusRepository)
    {

        // Init in the base constructor has already run at this point. This rejects any keeper
        // other than ColorantSetWithCalibrationSamplesCacheKeeper, so the two colorant set caches
        // never share storage.
        if (!(colorantSetWithCalibrationSamplesCacheKeeper is ColorantSetWithCalibrationSamplesCacheKeeper))
        {
            throw new InvalidOperationException(string.Format("Wrong binding, we need '{0}'.", typeof(ColorantSetWithCalibrationSamplesCacheKeeper).Name));
        }
    }

    /// <summary>
    /// False leaves calibration samples in the loaded sets.
    /// </summary>
    protected override bool ExcludeCalibrationSamples => false;
}
