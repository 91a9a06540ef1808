/*
 * Per-user cache of ColorQuality entities, looked up by Guid; TryGet follows the try-pattern and
 * returns false when nothing is found.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IColorQualityUserCache
{
    void Add(ColorQuality colorQuality);

    bool TryGet(Guid colorQualityOid, out ColorQuality colorQuality);

    void Remove(ColorQuality colorQuality);
}
