/*
 * Colorant set cache variant that leaves calibration samples out of the loaded sets and is bound
 * to its own storage type.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColorantSetWithoutCalibrationSamplesCache : ColorantSetCacheBase, IColorantSetWithoutCalibrationSamplesCache
{
    public ColorantSetWithoutCalibrationSamplesCache(
        IColibriLoggerSingleton loggerSingleton,
        IColorantSetRepository colorantSetRepository,
        IStatusRepository statusRepository,
        IColorantSetWithoutCalibrationSamplesCacheKeeper colorantSetWithoutCalibrationSamplesCacheKeeper)
        : base(loggerSingleton, colorantSetWithoutCalibrationSamplesCacheKeeper, colorantSetRepository, statusRepository)
    {

        // Init in the base constructor has already run at this point. This rejects any keeper
        // other than ColorantSetWithoutCalibrationSamplesCacheKeeper, so this cache never shares
        // storage with the other variant.
        if (!(colorantSetWithoutCalibrationSamplesCacheKeeper is ColorantSetWithoutCalibrationSamplesCacheKeeper))
        {
            throw new InvalidOperationException(string.Format("Wrong binding, we need '{0}'.", typeof(ColorantSetWithoutCalibrationSamplesCacheKeeper).Name));
        }
    }

    /// <summary>
    /// True sets ExcludeCalibrationSample on the repository filter.
    /// </summary>
    protected override bool ExcludeCalibrationSamples => true;
}
