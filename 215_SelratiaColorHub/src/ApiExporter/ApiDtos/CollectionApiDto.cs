/*
 * Immutable export shape for a collection's identity, names, priority and dates, plus a shade
 * list.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class CollectionApiDto
{
	/// <summary>
	/// The dates arrive as creation then modification, which is the reverse of
	/// CollectionWithShadesApiDto.
	/// </summary>
	public CollectionApiDto(Guid id, string name, string nameOverride, int priority, DateTime creationDate, DateTime modificationDate, IList<ShadeApiDto> shades)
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
	/// The collection mappers always supply a new empty list here.
	/// </summary>
	public IList<ShadeApiDto> Shades { get; }
}
