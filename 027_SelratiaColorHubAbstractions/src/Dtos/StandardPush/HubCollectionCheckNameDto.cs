/*
 * Wraps a collection name for a name check request.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.StandardPush;

public class HubCollectionCheckNameDto(string name)
{
    public string Name { get; } = name;
}
