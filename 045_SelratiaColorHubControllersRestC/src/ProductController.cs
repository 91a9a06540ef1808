/*
 * Two request bodies: one with a source id and a name, the other with only a name.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class CreateProductDto
{
	public string SourceId { get; set; } = string.Empty;
	public string Name { get; set; } = string.Empty;
}

public class ChangeProductDto
{
	public string Name { get; set; } = string.Empty;
}
