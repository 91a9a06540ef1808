/*
 * Turns any ICollection into a HubCollectionDto by copying its id, name, insertion date and
 * modification date.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.Interfaces;

namespace Selratia.ColorHub.Adapters;

public static class CollectionMapper
{

    public static HubCollectionDto Map(ICollection c)
    {
        return new HubCollectionDto(
            c.Id,
            c.Name,
            c.InsertionDate,
            c.ModificationDate
        );
    }
}
