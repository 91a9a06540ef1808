/*
 * One product line in a collection summary: the product's id and name, its shade count and its
 * unassigned shade count. Only Id is settable.
 */
namespace Selratia.ColorHub.Dtos;

public class CollectionProductSummaryDto
{
    public CollectionProductSummaryDto(Guid id, string name, int numberOfShades, int numberOfUnassignedShades)
    {
        Id = id;
        Name = name;
        NumberOfShades = numberOfShades;
        NumberOfUnassignedShades = numberOfUnassignedShades;
    }
    public Guid Id { get; set; }
    public string Name { get; }
    public int NumberOfShades { get; }
    public int NumberOfUnassignedShades { get; }
}
