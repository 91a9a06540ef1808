/*
 * Holds a single can identifier string, defaulting to empty.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class CreateCanDto
{
	public string CanId { get; set; } = string.Empty;
}
