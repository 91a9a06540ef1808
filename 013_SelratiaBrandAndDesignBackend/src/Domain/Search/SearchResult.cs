/*
 * Immutable search hit. The primary constructor's arguments are copied once into get-only
 * properties, so only the contents of the property dictionary can change after creation.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Domain.Search;

public class SearchResult(
    Guid brandItemOid,
    SearchResultTypeEnum typeEnum,
    string name,
    string id,
    Status status,
    Guid parentBrandOid,
    Guid folderOid,
    DateTime? createdAt,
    DateTime? modifiedAt,
    Dictionary<string, string> propertyData)
{
    public Guid BrandItemOid { get; } = brandItemOid;
    public string Name { get; } = name;
    public string Id { get; } = id;
    public Status Status { get; } = status;

    public SearchResultTypeEnum TypeEnum { get; } = typeEnum;

    public Guid ParentBrandOid { get; } = parentBrandOid;
    public Guid FolderOid { get; } = folderOid;
    /// <summary>
    /// Both timestamps are nullable, so a hit may carry no creation or modification time.
    /// </summary>
    public DateTime? CreatedAt { get; } = createdAt;
    public DateTime? ModifiedAt { get; } = modifiedAt;
    public Dictionary<string, string> PropertyData { get; } = propertyData;
}
