/*
 * Storage type reserved for colorant sets loaded without calibration samples; it adds nothing to
 * CacheKeeper.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColorantSetWithoutCalibrationSamplesCacheKeeper : CacheKeeper<Guid, ColorantSet>, IColorantSetWithoutCalibrationSamplesCacheKeeper
{
}
