/*
 * Request body listing the collections, each by id, to create aliases for.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class CreateCollectionAliasesDto
{
    public CollectionDto[] Collections { get; set; } = null!;
}

public class CollectionDto
{
    public string Id { get; set; } = null!;
}
