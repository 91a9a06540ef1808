/*
 * Immutable value-type view of a collection that implements ICollection. JsonConstructor lets
 * System.Text.Json fill the get-only properties by matching constructor parameter names.
 */
using System.Text.Json.Serialization;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.Interfaces;

namespace Selratia.ColorHub.Dtos;

public readonly struct CollectionDto : ICollection
{
    public Guid Id { get; }
    public string Name { get; }
    public DateTime InsertionDate { get; }
    public DateTime ModificationDate { get; }

    [JsonConstructor]
    public CollectionDto(Guid id, string name, DateTime insertionDate, DateTime modificationDate)
    {
        Id = id;
        Name = name;
        InsertionDate = insertionDate;
        ModificationDate = modificationDate;
    }
}
