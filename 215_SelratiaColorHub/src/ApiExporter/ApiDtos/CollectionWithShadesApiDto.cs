/*
 * Immutable export shape for a collection together with its RGB shade entries.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class CollectionWithShadesApiDto
{
	/// <summary>
	/// The dates arrive as modification then creation, so callers passing arguments by position
	/// must keep that order.
	/// </summary>
	public CollectionWithShadesApiDto(Guid id, string name, string nameOverride, int priority, DateTime modificationDate, DateTime creationDate, IList<ShadeRgbApiDto> shades)
	{
		Id = id;
		Name = name;
		NameOverride = nameOverride;
		Priority = priority;
		ModificationDate = modificationDate;
		CreationDate = creationDate;
		Shades = shades;
	}

	public Guid Id { get; }
	public string Name { get; }
	public string NameOverride { get; }

	public int Priority { get; }
	public DateTime ModificationDate { get; }
	public DateTime CreationDate { get; }
	/// <summary>
	/// The list passed in is stored by reference.
	/// </summary>
	public IList<ShadeRgbApiDto> Shades { get; }
}
