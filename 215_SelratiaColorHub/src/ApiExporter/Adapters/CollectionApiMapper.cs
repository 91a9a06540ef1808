/*
 * Builds exported collection DTOs in two shapes. CollectionApiDto always carries an empty shade
 * list. CollectionWithShadesApiDto carries RGB shades the caller supplies or an empty list. Every
 * overload exports priority as 0.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public class CollectionApiMapper
{
	public static CollectionApiDto Map(Collection collection, CollectionAlias collectionAlias)
	{
		var priority = 0;

		// A non-empty alias name becomes NameOverride; a null or empty one falls back to the
		// collection name.
		return new CollectionApiDto(collection.Id, collection.Name, !string.IsNullOrEmpty(collectionAlias.Name) ? collectionAlias.Name : collection.Name, priority, 
			collection.CreationDate, collection.ModificationDate, new List<ShadeApiDto>());
	}

	/// <summary>
	/// With no alias, NameOverride repeats the collection name.
	/// </summary>
	public static CollectionApiDto Map(Collection collection)
	{
		var priority = 0;

		return new CollectionApiDto(collection.Id, collection.Name, collection.Name, priority,
			collection.CreationDate, collection.ModificationDate, new List<ShadeApiDto>());
	}

	public static CollectionWithShadesApiDto Map(Collection collection, CollectionAlias collectionAlias, IList<ShadeRgbApiDto> shades)
	{
		var priority = 0;

		// The alias name is passed through with no fallback, so an empty alias name reaches the
		// DTO unchanged. The shades list is stored as given.
		return new CollectionWithShadesApiDto(collection.Id, collection.Name, collectionAlias.Name, priority, collection.ModificationDate, collection.CreationDate, shades);
	}

	public static CollectionWithShadesApiDto MapSingleShadeCollection(Collection collection)
	{
		var priority = 0;

		// NameOverride repeats the collection name, and the shade list starts empty.
		return new CollectionWithShadesApiDto(collection.Id, collection.Name, collection.Name, priority, collection.ModificationDate, collection.CreationDate, new List<ShadeRgbApiDto>());
	}
}
