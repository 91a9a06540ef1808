/*
 * Keeps color quality entities in memory, keyed by their Oid, with a soft cap of 20 entries. Add
 * first trims the entries with the earliest ModificationDate and then inserts or replaces, so the
 * cache can hold 21 items right after an insert. TryGet and Remove act directly on the concurrent
 * dictionary.
 */
using System.Collections.Concurrent;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState;

public class ColorQualityUserCache : IColorQualityUserCache
{
    private const int maxSize = 20;
    private readonly ConcurrentDictionary<Guid, ColorQuality> dictionary = new();

    public void Add(ColorQuality colorQuality)
    {
        ArgumentNullException.ThrowIfNull(colorQuality, nameof(colorQuality));

        CleanUpIfTooMany();

        dictionary.AddOrUpdate(colorQuality.Oid, colorQuality, (_, _) => colorQuality);
    }

    public bool TryGet(Guid colorQualityOid, out ColorQuality? colorQuality)
    {
        return dictionary.TryGetValue(colorQualityOid, out colorQuality);
    }

    private void CleanUpIfTooMany()
    {
        if (dictionary.Count <= maxSize)
        {
            return;
        }

        var itemsArray = dictionary.Values.OrderBy(i => i.ModificationDate).ToArray();

        // For example, with 23 entries removals is 3, so the three oldest items are dropped and 20
        // remain before the new item goes in.
        var removals = dictionary.Count - maxSize;
        for (var i = 0; i < removals; i++)
        {
            var oldestItem = itemsArray.ElementAtOrDefault(i);
            if (oldestItem is not null)
            {
                dictionary.TryRemove(oldestItem.Oid, out _);
            }
        }
    }

    public void Remove(ColorQuality colorQuality)
    {
        dictionary.TryRemove(colorQuality.Oid, out _);
    }
}
