/*
 * Describes one collection by id, name, insertion date and modification date; every property is
 * get-only, so an instance cannot change after construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class HubCollectionDto
{
    public HubCollectionDto(Guid id, string name, DateTime insertionDate, DateTime modificationDate)
    {
        Id = id;
        Name = name;
        InsertionDate = insertionDate;
        ModificationDate = modificationDate;
    }

    public Guid Id { get; }

    public string Name { get; }

    public DateTime InsertionDate { get; }

    public DateTime ModificationDate { get; }
}
