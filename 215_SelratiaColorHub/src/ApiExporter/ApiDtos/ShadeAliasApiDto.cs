/*
 * Read-only key and name pair for one alias of a shade.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ShadeAliasApiDto
{
	public ShadeAliasApiDto(string key, string name)
	{
		Key = key;
		Name = name;
	}

	public string Key { get; }

	public string Name { get; }
}
