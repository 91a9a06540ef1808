/*
 * Input for creating a collection, holding just its name.
 */
namespace Selratia.ColorHub.Dtos;

public class CreateCollectionDto
{
    public string Name { get; set; }
}
