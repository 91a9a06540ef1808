/*
 * Names one shade property type by its key, fixed at construction.
 */
namespace Selratia.ColorHub.Dtos;

public class ShadePropertyTypeDto
{
    public ShadePropertyTypeDto(string key)
    {
        Key = key;
    }
    public string Key { get; }
}
