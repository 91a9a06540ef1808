/*
 * Holds one named recipe property as a name and a text value.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRecipePropertyDto(string name, string value)
{
    public string Name { get; set; } = name;
    public string Value { get; set; } = value;
}
