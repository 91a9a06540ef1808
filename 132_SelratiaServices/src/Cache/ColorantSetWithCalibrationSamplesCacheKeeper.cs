/*
 * Storage type reserved for colorant sets loaded with calibration samples; it adds nothing to
 * CacheKeeper.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColorantSetWithCalibrationSamplesCacheKeeper : CacheKeeper<Guid, ColorantSet>, IColorantSetWithCalibrationSamplesCacheKeeper
{
}
