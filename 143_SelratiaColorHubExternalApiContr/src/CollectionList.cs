/*
 * Request body that lists collection ids as strings; Guids starts as an empty array, not null.
 */
namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

public class CollectionList
{
    public string[] Guids { get; set; } = Array.Empty<string>();
}
