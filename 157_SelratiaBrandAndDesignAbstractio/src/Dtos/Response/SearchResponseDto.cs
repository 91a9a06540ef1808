/*
 * Represents one search hit with its oid, result type, name, id, status, parent and folder oids,
 * timestamps and property data.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response;

public class SearchResponseDto
{
	public SearchResponseDto(
		Guid brandItemOid,
		SearchResultTypeDtoEnum typeEnum,
		string name,
		string id,
		string status,
		Guid parentBrandItemOid,
		Guid folderOid,
		DateTime? createdAt,
		DateTime? modifiedAt,
		Dictionary<string, string> propertyData)
	{
		// All properties are get-only, so each result is fixed at construction; the property
		// dictionary is stored by reference, not copied.
		BrandItemOid = brandItemOid;
		TypeEnum = typeEnum;
		Name = name;
		Id = id;
		Status = status;
		ParentBrandItemOid = parentBrandItemOid;
		FolderOid = folderOid;
		CreatedAt = createdAt;
		ModifiedAt = modifiedAt;
		PropertyData = propertyData;
	}

	public Guid BrandItemOid { get; }

	public string Name { get; }

	public string Id { get; }

	public string Status { get; }

	public SearchResultTypeDtoEnum TypeEnum { get; }

	public Guid ParentBrandItemOid { get; }

	public Guid FolderOid { get; }

	public DateTime? CreatedAt { get; }

	public DateTime? ModifiedAt { get; }

	public Dictionary<string, string> PropertyData { get; }
}
