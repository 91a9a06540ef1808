/*
 * Summary of one collection: its shade and unassigned-shade counts, plus one
 * CollectionProductSummaryDto per product. All members are get-only and set once in the
 * constructor.
 */
namespace Selratia.ColorHub.Dtos;

public class CollectionSummaryDto
{
    public CollectionSummaryDto(Guid id, int numberOfShades, int numberOfUnassignedShades, List<CollectionProductSummaryDto> collectionProductSummaryList)
    {
        Id = id;
        NumberOfShades = numberOfShades;
        NumberOfUnassignedShades = numberOfUnassignedShades;
        CollectionProductSummaryList = collectionProductSummaryList;
    }
    public Guid Id { get; }
    public int NumberOfShades { get; }
    public int NumberOfUnassignedShades { get; }
    public List<CollectionProductSummaryDto> CollectionProductSummaryList { get; }
}
