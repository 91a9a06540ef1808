/*
 * Typed storage for ColorantSetPreviewCache keyed by Guid; it adds nothing to CacheKeeper.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class ColorantSetPreviewCacheKeeper : CacheKeeper<Guid, IColorantSetPreview>, IColorantSetPreviewCacheKeeper
{
}
