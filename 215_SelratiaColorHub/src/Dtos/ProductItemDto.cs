/*
 * Read-only product entry holding its own id, its source id, its name and its insertion date, all
 * set by the constructor.
 */
using System;

namespace Selratia.ColorHub.Dtos;

public class ProductItemDto
{
    public ProductItemDto(Guid id, Guid sourceId, string name, DateTime insertionDate)
    {
        Id = id;
        Name = name;
        SourceId = sourceId;
        InsertionDate = insertionDate;
    }
    public Guid Id { get; }
    public Guid SourceId { get; }
    public string Name { get; }
    public DateTime InsertionDate { get; }
}
